/*
 * Declares the enumerations shared by the remote-control code: probe types, serial baud rates,
 * error codes, pending-answer states and serial port errors. They hold only named constants and no
 * behavior.
 */
using System.IO.Ports;

namespace dynaROCK_MiniRemote
{
    /// <summary>
    /// The named impact probes take values 0 to 5, and Probetype_Unknown is the last at 6. An
    /// integer outside 0..6 cast to this type has no name here.
    /// </summary>
    public enum VALDELIO_EnumProbetype
    {
        Probetype_Impact_D = 0,
        Probetype_Impact_DC = 1,
        Probetype_Impact_DL = 2,
        Probetype_Impact_D15 = 3,
        Probetype_Impact_C = 4,
        Probetype_Impact_G = 5,
        Probetype_Unknown = 6
    }

    /// <summary>
    /// Each member's value equals its rate in baud, so casting to int gives the rate directly: for
    /// example, (int)VALDELIO_BD_9600 is 9600.
    /// </summary>
    public enum VALDELIO_EnumBaudrate
    {
        VALDELIO_BD_110 = 110,
        VALDELIO_BD_300 = 300,
        VALDELIO_BD_1200 = 1200,
        VALDELIO_BD_2400 = 2400,
        VALDELIO_BD_4800 = 4800,
        VALDELIO_BD_9600 = 9600,
        VALDELIO_BD_19200 = 19200,
        VALDELIO_BD_38400 = 38400,
        VALDELIO_BD_57600 = 57600,
        VALDELIO_BD_115200 = 115200,
        VALDELIO_BD_230400 = 230400,
        VALDELIO_BD_460800 = 460800,
        VALDELIO_BD_921600 = 921600
    }

    /// <summary>
    /// Codes run consecutively from 0x00 to 0x1C. ERR_OK is zero, so a default-initialized field of
    /// this type, such as an unset dr2ErrCode, reads as ERR_OK.
    /// </summary>
    public enum VALDELIO_EnumDr2Err
    {
        ERR_OK = 0x00,
        ERR_UNKNOWN_COMMAND = 0x01,
        ERR_NO_SUCH_SERIES = 0x02,
        ERR_READ_SERIES_PARAM = 0x03,
        ERR_REMOTE_DISABLED = 0x04,
        ERR_NO_NAME_GIVEN_FOR_SERIES = 0x05,
        ERR_NO_SUCH_SCALE = 0x06,
        ERR_NO_SUCH_MPARAMS = 0x07,
        ERR_CANNOT_SAVE_MPARAMS = 0x08,
        ERR_ERR_IN_SAVE_MPARAMS = 0x09,
        ERR_MEASUREMENT_IS_ON = 0x0A,
        ERR_NO_GROUP_SELECTED = 0x0B,
        ERR_CANNOT_SAVE_SERIES = 0x0C,
        ERR_DATALOGGER_OFF = 0x0D,
        ERR_NO_SERIES_SELECTED = 0x0E,
        ERR_OUT_OF_BOUNDS_FOR_REVALUATION = 0x0F,
        ERR_NO_NAME_GIVEN_FOR_MPARAMS = 0x10,
        ERR_NO_PROBE_CONNECTED = 0x11,
        ERR_PROBE_CHANGE_NOT_ALLOWED = 0x12,
        ERR_PARAM_EXPECTED = 0x13,
        ERR_INVALID_PARAMETER = 0x14,
        ERR_UNKNOWN_ERR = 0x15,
        ERR_BAD_ALLOC = 0x16,
        ERR_IMPACT_FAULTY_MEASUREMENT = 0x17,
        ERR_IMPACT_READGROUP_NOT_STARTED = 0x18,
        ERR_IMPACT_ERR_DELETE_GROUP = 0x19,
        ERR_UNKNOWN_DR2ANSWERCODE = 0x1A,
        ERR_TIMEOUT_DR2ANSWER = 0x1B,
        ERR_NOT_IN_REMOTEMODE = 0x1C
    }

    /// <summary>
    /// AnswerPendingIdle is zero and therefore the default value of this enum. The other nine
    /// states are numbered 1 to 9.
    /// </summary>
    public enum VALDELIO_EnumDr2RemoteMode
    {
        AnswerPendingIdle = 0,
        AnswerPendingRemoteOn = 1,
        AnswerPendingRemoteOff = 2,
        AnswerPendingAllGroupName = 3,
        AnswerPendingGroupHeader = 4,
        AnswerPendingGroupNext = 5,
        AnswerPendingReadMParam = 6,
        AnswerPendingStartMeasurement = 7,
        AnswerPendingStopMeasurement = 8,
        AnswerPendingMeasurementValues = 9

    }

    /** This Enumeration defines all serial port errors */
    public enum VALDELIO_EnumRS232Error
    {
        ERR_SUCCESS = 0,        /*!< Everything went ok */
        ERR_CONNECT = 0x01,        /*!< A connection attempt to one Serial Port failed */
    }
}
