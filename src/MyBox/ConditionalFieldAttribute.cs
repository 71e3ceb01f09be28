/*
 * Lets a field carry the name of another property and an optional value to compare against, both
 * held read-only here.
 */
using System;
using UnityEngine;

namespace MyBox
{
	[AttributeUsage(AttributeTargets.Field)]
	public class ConditionalFieldAttribute : PropertyAttribute
	{
		private readonly string _propertyToCheck;
		private readonly object _compareValue;

		public ConditionalFieldAttribute(string propertyToCheck, object compareValue = null)
		{
			_propertyToCheck = propertyToCheck;
			_compareValue = compareValue;
		}
	}
}
