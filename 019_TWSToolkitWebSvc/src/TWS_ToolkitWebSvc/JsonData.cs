/*
 * Plain property classes that mirror a nested JSON object: Root carries an integer code, an errors
 * list and a Data record, and Data nests an Analytics pair of flags. The property names use
 * lowercase and snake case, such as created_at, as the keys are written.
 */
using System;
using System.Runtime.Serialization.Json;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Channels;
using System.ServiceModel.Web;
using System.Collections.Generic;
using System.Net.Http;
using System.Web.Script.Serialization;
using Newtonsoft.Json;
using TWS;

namespace TWS_ToolkitWebSvc
{
    public class JsonData
    {
        public class Analytics
        {
            public bool enabled { get; set; }
            /// <summary>
            /// The @ prefix lets the C# keyword serve as a property name, so the property is named
            /// public.
            /// </summary>
            public bool @public { get; set; }
        }

        public class Data
        {
            public string domain { get; set; }
            public string alias { get; set; }
            public bool deleted { get; set; }
            public bool archived { get; set; }
            public Analytics analytics { get; set; }
            public List<object> tags { get; set; }
            public DateTime created_at { get; set; }
            /// <summary>
            /// Typed as object rather than DateTime like created_at, so its value is not held as a
            /// date.
            /// </summary>
            public object expires_at { get; set; }
            public string tiny_url { get; set; }
            public string url { get; set; }
        }

        public class Root
        {
            public Data data { get; set; }
            public int code { get; set; }
            public List<object> errors { get; set; }
        }
    }
}
