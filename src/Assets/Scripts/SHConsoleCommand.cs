/*
 * Defines an attribute that can be put on one class, method, property or field, since
 * AllowMultiple is false, and that carries a string Alias, a string Object and a bool Autokill.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Assets.Scripts
{
    [AttributeUsage( AttributeTargets.Class | AttributeTargets.Method |
        AttributeTargets.Property | AttributeTargets.Field,
         AllowMultiple= false )]
    public class SHConsoleCommand : System.Attribute
    {
        public SHConsoleCommand() { }

        public string Alias
        {
            get;
            set;
        }

        public string Object
        {
            get;
            set;
        }

        public bool Autokill
        {
            get;
            set;
        }

    }
}
