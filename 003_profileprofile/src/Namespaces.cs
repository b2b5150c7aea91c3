// 各文件 using 的命名空间
namespace DotNet.Utilities { }
