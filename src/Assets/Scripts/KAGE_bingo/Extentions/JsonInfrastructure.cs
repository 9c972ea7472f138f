using System;
/// <summary>
/// Json serializable managed attribute.
/// </summary>
[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct,AllowMultiple=false,Inherited=false)]
public class JsonSerializableAttribute : Attribute
{
	/// <summary>
	/// Initializes a new instance of the <see cref="JsonSerializableAttribute"/> class.
	/// </summary>
	public JsonSerializableAttribute()
	{
	}
}
/// <summary>
/// Json non serialized managed attribute.
/// </summary>
[AttributeUsage(AttributeTargets.Field,AllowMultiple=false,Inherited=false)]
public class JsonNonSerializedAttribute : Attribute
{
	/// <summary>
	/// Initializes a new instance of the <see cref="JsonNonSerializedAttribute"/> class.
	/// </summary>
	public JsonNonSerializedAttribute()
	{
	}
}
