// Stand-in for SerialPortFixer, outside code: on Windows it clears the serial driver's
// abort-on-error flag of a port before the port is opened. Linux serial devices have no such
// flag, so here there is nothing to clear.
namespace dynaROCK_MiniRemote
{
    public static class SerialPortFixer
    {
        public static void Execute(string portName)
        {
        }
    }
}
