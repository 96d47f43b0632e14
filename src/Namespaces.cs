// Namespaces that some files name in a using directive but take nothing from.
namespace Cfg { }
namespace CellBals { }
namespace WCF { }
namespace Kernel.Component { }
namespace CommonTool.Collections { }
namespace CommonTool.Json { }
namespace CommonTool.LangShared { }
namespace CommonTool.WebService { }
namespace Assets.Scripts.Common.VO { }
namespace Assets.Scripts.Common.Utils { }
