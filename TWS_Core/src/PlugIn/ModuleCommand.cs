using System.Xml.Serialization;

namespace PlugIn
{
    /// <summary>
    /// A command of the toolkit's plug-in protocol, carried as XML in a message event: its name (Command) and,
    /// in each command's own class, its arguments. Every command has the same root element, so a message is
    /// read once as a ModuleCommand for its name and again as its command.
    /// </summary>
    [XmlRoot("ModuleCommand")]
    public class ModuleCommand
    {
        public string Command { get; set; }
    }

    /// <summary>A call to Number.</summary>
    [XmlRoot("ModuleCommand")]
    public class MakeCall : ModuleCommand
    {
        public string Number { get; set; }
    }

    /// <summary>A command on the call Cid.</summary>
    public abstract class CallCommand : ModuleCommand
    {
        public string Cid { get; set; }
    }

    [XmlRoot("ModuleCommand")] public class AnswerCall : CallCommand { }
    [XmlRoot("ModuleCommand")] public class ClearCall : CallCommand { }
    [XmlRoot("ModuleCommand")] public class HoldCall : CallCommand { }
    [XmlRoot("ModuleCommand")] public class RetrieveCall : CallCommand { }

    /// <summary>The call Cid sent on to szTo.</summary>
    [XmlRoot("ModuleCommand")]
    public class DivertCall : CallCommand
    {
        public string szTo { get; set; }
    }

    /// <summary>The ringing call sent on to szTo.</summary>
    [XmlRoot("ModuleCommand")]
    public class DivertCallActive : ModuleCommand
    {
        public string szTo { get; set; }
    }

    [XmlRoot("ModuleCommand")] public class AnswerCallQueued : ModuleCommand { }
    [XmlRoot("ModuleCommand")] public class ClearConnectionActive : ModuleCommand { }
    [XmlRoot("ModuleCommand")] public class ConsultXFerCallActive : ModuleCommand { }

    /// <summary>The established call transferred to the held one.</summary>
    [XmlRoot("ModuleCommand")]
    public class ConsultXFer : ModuleCommand
    {
        public string CallIdEstablished { get; set; }
        public string CallIdHeld { get; set; }
    }

    /// <summary>The call CallId joined to the conference ConfId.</summary>
    [XmlRoot("ModuleCommand")]
    public class JoinConferenceCall : ModuleCommand
    {
        public string ConfId { get; set; }
        public string CallId { get; set; }
    }
}
