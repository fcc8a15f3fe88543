/*
 * Attribute whose constructor calls ModuleInitializer.Initialize, which has an empty body.
 */
using System;
using Startup;

namespace System.Runtime.CompilerServices
{
	public sealed class SuppressIldasmAttribute : Attribute
	{
		public SuppressIldasmAttribute()
		{
			ModuleInitializer.Initialize();
		}
	}
}
