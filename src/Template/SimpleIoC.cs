using System;
using System.Collections.Generic;

namespace Template
{
	/// <summary>
	/// A minimal container of singletons, one instance a type.
	/// </summary>
	public class SimpleIoC
	{
		private static SimpleIoC instance;

		private readonly Dictionary<Type, object> Singletons = new Dictionary<Type, object>();

		public static SimpleIoC Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new SimpleIoC();
				}
				return instance;
			}
		}

		/// <summary>
		/// Creates a new T and registers it, replacing any T registered before.
		/// </summary>
		public void RegisterSingleton<T>() where T : new()
		{
			Singletons[typeof(T)] = new T();
		}

		/// <summary>
		/// Throws KeyNotFoundException when no T has been registered.
		/// </summary>
		public T Resolve<T>()
		{
			return (T)Singletons[typeof(T)];
		}
	}
}
