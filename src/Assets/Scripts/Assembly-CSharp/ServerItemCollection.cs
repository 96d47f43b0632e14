/*
 * Server list entries kept in a Collection built with a limit, plus a NewData flag that the code
 * only stores and returns.
 */
namespace CommonTool.Xml.Api
{
    /// <summary>
    /// 服务器列表
    /// </summary>
    public class ServerItemCollection : Collection<ServerItem>
    {
        private bool newData = false;

        /// <summary>
        /// 是否新数据
        /// </summary>
        public bool NewData
        {
            get { return newData; }
            set { newData = value; }
        }

        public ServerItemCollection(int _limit) : base(_limit) { }
    }
}
