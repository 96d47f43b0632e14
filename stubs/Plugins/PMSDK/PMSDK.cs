// Stand-in for the PMSDK/Phoenix payment SDK: LoginStage imports its four namespaces and calls nothing, so nothing can be paid.
namespace PMSDK
{
    // Holds the namespace so that `using PMSDK;` compiles; nothing in it is called.
    internal static class NamespaceHolder { }
}

namespace PMSDK.BeanVo
{
    internal static class NamespaceHolder { }
}

namespace Phoenix.Communication
{
    internal static class NamespaceHolder { }
}

namespace Phoenix.Activities
{
    internal static class NamespaceHolder { }
}
