// Stand-in for Boo.Lang.Runtime (the Boo language's runtime, not served by any registry):
// only RuntimeServices.EqualityOperator, the equality that Boo code compiles to.
namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		/// <summary>Equal when both are null, when the engine says so for its objects, or by Equals.</summary>
		public static bool EqualityOperator(object lhs, object rhs)
		{
			if (lhs is UnityEngine.Object || rhs is UnityEngine.Object) return (UnityEngine.Object)lhs == (UnityEngine.Object)rhs;
			if (lhs == null || rhs == null) return lhs == rhs;
			return lhs.Equals(rhs);
		}
	}
}
