// 各文件 using 的命名空间
namespace Forms.DAL { }
namespace Forms.Logic { }
namespace DotNet.Control { }
