/*
 * Event data that carries a type and an assembly to a handler, which can hand back a created
 * object through Object; Object stays null until a handler sets it.
 */
using System;
using System.Reflection;
namespace DravoTec.WinForms.Internal
{
	public class CreateSerializedObjectEventArgs:EventArgs
	{
		private Type     type;
		private Assembly mainAssembly;
		private	object	 creator;

		public CreateSerializedObjectEventArgs(Type type,Assembly	mainAssembly)
		{
			this.type = type;
			this.mainAssembly = mainAssembly;
		}

		public Type Type
		{
			get{return type;}
		}

		public Assembly MainAssembly
		{
			get{return mainAssembly;}
		}
		
		public object Object
		{
			get{return creator;}
	        set{creator=value;}
		}
	}
}
