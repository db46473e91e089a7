using System;

// ReSharper disable MemberCanBeInternal
// ReSharper disable InheritdocConsiderUsage
// ReSharper disable CheckNamespace
// ReSharper disable IdentifierTypo
#pragma warning disable 1591

namespace JetBrains.Annotations
{
	/// <summary>
	/// Indicates that the value of the marked element could be <see langword="null" />.
	/// </summary>
	[AttributeUsage(
		AttributeTargets.Method | AttributeTargets.Parameter | AttributeTargets.Property |
		AttributeTargets.Delegate | AttributeTargets.Field)]
	internal sealed class CanBeNullAttribute : Attribute { }

	/// <summary>
	/// Indicates that the value of the marked element could never be <see langword="null" />.
	/// </summary>
	[AttributeUsage(
		AttributeTargets.Method | AttributeTargets.Parameter | AttributeTargets.Property| AttributeTargets.Delegate |
		AttributeTargets.Field)]
	internal sealed class NotNullAttribute : Attribute
	{
	}

	/// <summary>
	/// Indicates how method, constructor invocation, or property access over collection contents affects the contents of the collection.
	/// </summary>
	[Flags]
	internal enum CollectionAccessType {
		/// <summary>
		/// Values are bit flags and combine with bitwise or.
		/// </summary>
		None = 0,
		Read = 1 << 0,
		ModifyExistingContent = 1 << 1,
		/// <summary>
		/// Includes the ModifyExistingContent bit, so the value is 6 and testing for that bit also
		/// matches it.
		/// </summary>
		UpdatedContent = 1 << 2 | ModifyExistingContent,
	}

	/// <summary>
	/// Default is declared before Itself but takes its value, 1, by name.
	/// </summary>
	[Flags]
	internal enum ImplicitUseTargetFlags
	{
		/// <summary>
		/// Equal to Itself, so the two names are interchangeable.
		/// </summary>
		Default = Itself,
		Itself = 1,
		/// <summary>Members of entity marked with attribute are considered used.</summary>
		Members = 2,
		/// <summary>Entity marked with attribute and all its members considered used.</summary>
		WithMembers = Itself | Members,
	}

	/// <summary>
	/// Default combines 1, 2 and 4 into 7.
	/// </summary>
	[Flags]
	internal enum ImplicitUseKindFlags
	{
		/// <summary>Default value, what is the same as <see cref="Access"/> | <see cref="Assign"/> | <see cref="InstantiatedWithFixedConstructorSignature"/>.</summary>
		Default = Access | Assign | InstantiatedWithFixedConstructorSignature,
		/// <summary>Only entity marked with attribute considered used.</summary>
		Access = 1,
		/// <summary>Indicates implicit assignment to a member.</summary>
		Assign = 2,
		/// <summary>
		/// Indicates implicit instantiation of a type with fixed constructor signature.<br/>
		/// That means any unused constructor parameters won't be reported as such.
		/// </summary>
		InstantiatedWithFixedConstructorSignature = 4,
		/// <summary>Indicates implicit instantiation of a type.</summary>
		InstantiatedNoFixedConstructorSignature = 8,
	}

	/// <summary>
	/// Plain values, not flags; each names a single condition.
	/// </summary>
	internal enum AssertionConditionType
	{
		/// <summary>Condition parameter is must be evaluated to true.</summary>
		IS_TRUE = 0,
		/// <summary>Condition parameter is must be evaluated to false.</summary>
		IS_FALSE = 1,
		/// <summary>Condition parameter is must be evaluated to null value.</summary>
		IS_NULL = 2,
		/// <summary>Condition parameter is must be evaluated to not null value.</summary>
		IS_NOT_NULL = 3,
	}
}
