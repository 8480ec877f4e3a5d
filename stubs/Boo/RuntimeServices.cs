// Stands in for Boo's runtime services, as the compiled UnityScript files call them.
namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		/// <summary>The string followed by the value's text.</summary>
		public static string op_Addition(string lhs, object rhs)
		{
			return lhs + (rhs == null ? "" : rhs.ToString());
		}
	}
}
