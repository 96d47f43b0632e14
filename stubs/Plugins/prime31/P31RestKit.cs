// Stand-in for prime31's P31RestKit library: four stages import the namespace and use none of it.
namespace P31RestKit
{
    // Holds the namespace so that `using P31RestKit;` compiles; nothing in it is called.
    internal static class NamespaceHolder { }
}
