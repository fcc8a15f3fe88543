// Namespaces that files import and that hold nothing those files use. A namespace with no type is not
// written into an assembly, so this file is compiled into each project whose files import them.
namespace TWS_ScriptManager { }
namespace TWS_Sockets { }
namespace TWS_Context.Managers { }
namespace ObbeLia.objects { }
namespace Telvirex.TWS.Database { }
namespace Telvirex.TWS.Logger { }
namespace TWS.GenericClass { }
namespace Telvirex.TWS.Sockets { }
namespace TWS_GenericClass { }
namespace TWS_GenericServicesClass { }
namespace TWS { }
namespace TWS.DataStore { }
namespace Alchemy.Server { }
namespace Alchemy.Classes { }
namespace TWS_GenericServicesClass.LogSvc { }
