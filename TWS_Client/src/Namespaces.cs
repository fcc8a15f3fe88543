// Client namespaces that files import and that hold nothing those files use. A namespace with no type is not
// written into an assembly, so this file is compiled into each client project whose files import them.
namespace TWS_Models.Helpers { }
namespace TWS_Caller.Views { }
namespace TWS_Caller.Properties { }
namespace TWS_DataStandard { }
namespace TWS_DataStandard.Helpers { }
namespace TWS_HeadsetManager { }
namespace Sharpnado.TaskMonitoring { }
namespace TWS_Models_NS { }
namespace TWS_Models.CallBack { }
namespace TWS_Models.Calls { }
namespace TWS_Toolkit { }
namespace Telvirex.TWS.Configuration { }
namespace PortSIP.Events { }
