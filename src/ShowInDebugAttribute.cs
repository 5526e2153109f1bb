/*
 * A marker attribute, allowed on fields only, carrying no data.
 */
using System;

[AttributeUsage(AttributeTargets.Field)]
public class ShowInDebugAttribute : Attribute
{
}
