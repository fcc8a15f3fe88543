/*
 * A stored picture, by guid, with its url, raw bytes and image format.
 */
using System;
using System.Collections.Generic;
using TWS_Constants;

namespace TWS_Database
{
    public class CContactPicture
    {
        public string Guid { get; set; }
        public string Url { get; set; }
        public byte[] Data { get; set; }
        public string ImageFormat { get; set; }
    }
}
