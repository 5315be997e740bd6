// Stand-in for two outside namespaces that src imports and takes no type from: ALVETRO.Core.Singleton (a
// singleton library) and SA.Common.Pattern.Template (Stan's Assets' common patterns).
namespace ALVETRO.Core.Singleton
{
	static class Namespace { }
}

namespace SA.Common.Pattern.Template
{
	static class Namespace { }
}
