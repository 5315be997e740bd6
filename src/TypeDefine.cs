// The namespaces that some files import. The types they held are in the global namespace,
// where the files that do not import them find them too.
namespace TypeDefine
{
	internal static class Namespace
	{
	}
}

namespace BasicFrame.Define
{
	internal static class Namespace
	{
	}
}
