/*
 * Reads and writes JSON arrays through Unity's JsonUtility, which can't take a bare array as the
 * root, by wrapping them in an object whose Items field holds the array.
 */
using UnityEngine;

public static class JsonArrayUtility
{
    public static T[] FromJson<T>(string json)
    {
        var wrapper = new Wrapper<T>();
        var result = new T[0];

        try
        {
            wrapper = JsonUtility.FromJson<Wrapper<T>>(json);
            // Null input results or a missing Items give an empty array, not null.
            if (wrapper == null || wrapper.Items == null)
            {
                return result;
            }

            result = wrapper.Items;
        }
        catch (System.ArgumentException exception)
        {
            Debug.LogErrorFormat("Unity Garririx: JsonArrayUtility can't parse next message: {0}\nError message: {1}", json,
                exception);
        }

        return result;
    }

    public static string ToJson<T>(T[] array)
    {
        var wrappedArray = new Wrapper<T>();
        wrappedArray.Items = array;
        return JsonUtility.ToJson(wrappedArray);
    }

    public static string ToJson<T>(T[] array, bool prettyPrint)
    {
        var wrappedArray = new Wrapper<T>();
        wrappedArray.Items = array;
        return JsonUtility.ToJson(wrappedArray, prettyPrint);
    }

    [System.Serializable]
    private class Wrapper<T>
    {
        /// <summary>
        /// Items is the JSON key, so input must have the form {"Items": [...]}.
        /// </summary>
        public T[] Items;
    }
}
