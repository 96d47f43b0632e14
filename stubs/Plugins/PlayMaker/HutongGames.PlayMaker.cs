// Stand-in for the PlayMaker plug-in (namespace HutongGames.PlayMaker): four list items import the namespace and use none of it.
namespace HutongGames.PlayMaker
{
    // Holds the namespace so that `using HutongGames.PlayMaker;` compiles; nothing in it is called.
    internal static class NamespaceHolder { }
}
