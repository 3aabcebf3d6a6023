/*
 * Shared LitJson types: the Condition states and delegate shapes for exporting objects to a
 * JsonWriter and importing values. They also include a factory for IJsonWrapper instances, the
 * JsonType tags for a value's kind, and PropertyMetadata, which records a member, whether it is a
 * field, and its type.
 */
using System;
using System.Reflection;

namespace LitJson
{
    internal enum Condition
    {
        InArray = 0,
        InObject = 1,
        NotAProperty = 2,
        Property = 3,
        Value = 4
    }

    internal delegate void ExporterFunc(object obj, JsonWriter writer);
    public delegate void ExporterFunc<T>(T obj, JsonWriter writer);

    internal delegate object ImporterFunc(object input);
    public delegate TValue ImporterFunc<TJson, TValue>(TJson input);

    public delegate IJsonWrapper WrapperFactory();

    public enum JsonType
    {
        None = 0,
        Object = 1,
        Array = 2,
        String = 3,
        Int = 4,
        Float = 5,
        Long = 6,
        Double = 7,
        Boolean = 8
    }

    internal struct PropertyMetadata
    {
        public MemberInfo Info;
        public bool IsField;
        public Type Type;
    }
}
