/*
 * Declares two data-less marker attributes that can be placed only on properties and fields.
 */
using System;


namespace ClientSerialization
{
	/// <summary>
	/// AllowMultiple defaults to false, so a member can carry each marker at most once.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
	public class DoNotSerialize : System.Attribute { public DoNotSerialize() { } }

	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
	public class DoNotChecksum : System.Attribute { public DoNotChecksum() { } }

};// End namespace 
