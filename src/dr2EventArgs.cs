/*
 * Carries an error code and its accompanying text as event data; the constructor sets both public
 * fields.
 */
using System;

namespace dynaROCK_MiniRemote
{
    public class dr2EventArgs : EventArgs
    {
        public VALDELIO_EnumDr2Err dr2ErrCode;
        public String dr2ErrText;

        public dr2EventArgs( VALDELIO_EnumDr2Err dr2ErrCode, String dr2ErrText )
        {
            this.dr2ErrCode = dr2ErrCode;
            this.dr2ErrText = dr2ErrText;
        }
    }
}
