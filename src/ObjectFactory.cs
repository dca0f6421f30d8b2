/*
 * Creates a bundle handler by reflection from a type name, returning null when the name does not
 * resolve.
 */
using System;
using UnityEngine;

public class ObjectFactory
{
    public static BaseGameAssetBundle GetGameAssetBundelObject(string className)
    {
        Type type = Type.GetType(className);

        if (type == null)
        {
            return null;
        }

        object classObject = Activator.CreateInstance(type);

        if (classObject == null)
        {
            return null;
        }

        // The cast throws if the named type does not derive from BaseGameAssetBundle.
        return (BaseGameAssetBundle)classObject;
    }
}
