/*
 * Copies one component's field values onto a new component of the same type.
 */
using System;
using System.Reflection;
using UnityEngine;

public static class GameObjectExtensions
{
    /// <summary>
    /// Adds a T carrying the field values of source.
    /// </summary>
    public static T AddComponent<T>(this GameObject gameObject, T source) where T : MonoBehaviour, new()
    {
        T copy = gameObject.AddComponent<T>();
        // Walks T's base classes up to, not including, MonoBehaviour, so engine fields stay
        // uncopied; DeclaredOnly visits each field once.
        for (Type type = typeof(T); type != typeof(MonoBehaviour); type = type.BaseType)
        {
            foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                field.SetValue(copy, field.GetValue(source));
        }
        return copy;
    }
}
