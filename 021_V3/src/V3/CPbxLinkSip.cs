/*
 * Extends CPbxLink with a frame length and an EProtocol value. Both are plain properties stored
 * alongside the inherited link settings.
 */
using TWS_Constants;

namespace V3
{
    public class CPbxLinkSip : CPbxLink
    {
        /// <summary>
        /// FrameLength is an unchecked int that defaults to 0.
        /// </summary>
        private int _frameLength;
        private EProtocol _protocol;
        #region Prop
        public int FrameLength {
            get { return _frameLength; }
            set { _frameLength = value; }
        }
        public EProtocol Protocol {
            get { return _protocol; }
            set { _protocol = value; }
        }
        #endregion

    }
}
