using System;

namespace Defiance.SaveSystem
{
	/// <summary>
	/// Any member with this attribute will be serialized when loading or saving data.
	/// </summary>
	//Structs do not compile if this attribute has inheritance = true. WHYYYYY??????
	//Validate this using IL code, as the editor doesn't specify why it can't use the attribute at all.
	//this is why implementing save serialization code separately is bad. Just thought of this when the implementation had to combine both serialization attributes.
	[AttributeUsage (AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
	public class SaveByIdAttribute : Attribute
	{
		public SaveByIdAttribute() {}
	}

	/// <summary>
	/// This is a marker with no data: only its presence on a field or property counts, at most once
	/// per member.
	/// </summary>
	[AttributeUsage (AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
	public class SaveAttribute: Attribute
	{
		public SaveAttribute() {}
	}

	/// <summary>
	/// This has the same shape as SaveAttribute but is a separate type, so a member can be tagged
	/// by either one independently.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
	public class SaveInternalRequisiteAttribute : Attribute
	{
		public SaveInternalRequisiteAttribute() {}
	}

	/// <summary>
	/// DesignAttribute and DesignUnsupportedAttribute are distinct markers, and nothing here stops
	/// one member from carrying both.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
	public class DesignAttribute: Attribute
	{
		public DesignAttribute() {}
	}

	[AttributeUsage (AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
	public class DesignUnsupportedAttribute: Attribute
	{
		public DesignUnsupportedAttribute() {}
	}

	/// <summary>
	/// Only constructors may carry this mark, at most once each.
	/// </summary>
	[AttributeUsage(AttributeTargets.Constructor, AllowMultiple = false)]
	public class ForSerializationOnlyAttribute : Attribute
	{
		public ForSerializationOnlyAttribute()
		{
		}
	}

	/// <summary>
	/// Will be called directly after loading the primary game data. OnDeserialize from the IDeserializationCallback will be called before calling this type of function.
	/// </summary> 
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
	public class RunAfterLoadingAttribute : Attribute
	{
		public RunAfterLoadingAttribute() { }
	}
}
