// ReSharper disable all
using System;

namespace Sollavex.CAD.EngineDWG.Properties

{
  /// <summary>
  /// Specify which usage kinds will be accounted as the reason, why the member is implicitly marked as use.
  /// </summary>
  [Flags]
  public enum ImplicitUseKindFlags
  {
    /// <summary>
    /// Defined before its parts, which C# allows; it evaluates to 1 | 2 | 4 = 7, so every kind but
    /// InstantiatedNoFixedConstructorSignature.
    /// </summary>
    Default = Access | Assign | InstantiatedWithFixedConstructorSignature,
    /// <summary>Only entity marked with attribute considered used.</summary>
    Access = 1,
    /// <summary>Symbol is implicitly assigned to.</summary>
    Assign = 2,
    /// <summary>
    /// Symbol is instantiated with fixed constructor signature:
    /// <list>
    /// <item>all it's public/internal constructors are considered
    /// used (if it's a type symbol)</item>
    /// <item>this particular constructor considered used (if it's a constructor symbol)</item>
    /// </list>
    /// </summary>
    InstantiatedWithFixedConstructorSignature = 4,
    /// <summary>
    /// All its constructors are implicitly considered used.
    /// </summary>
    InstantiatedNoFixedConstructorSignature = 8
  }

  /// <summary>
  /// Specify what is considered to be used.
  /// </summary>
  [Flags]
  public enum ImplicitUseTargetFlags
  {
    /// <summary>
    /// Default equals Itself (1), so only the marked symbol counts as used, not its members.
    /// </summary>
    Default = Itself,
    Itself = 1,
    Members = 2,
    /// <summary>
    /// Combines both flags, 1 | 2 = 3.
    /// </summary>
    WithMembers = Itself | Members
  }

  /// <summary>States if the marked parameter value is null or not</summary>
  public enum AssertionConditionType
  {
    /// <summary>Indicates that the expression is known to evaluate to <c>true</c></summary>
    IS_TRUE = 0,

    /// <summary>Indicates that the expression is known to evaluate to <c>false</c></summary>
    IS_FALSE = 1,

    /// <summary>Indicates that the expression is known to evaluate to <c>null</c></summary>
    IS_NULL = 2,

    /// <summary>Indicates that the expression is known to evaluate to not null</summary>
    IS_NOT_NULL = 3
  }
}
