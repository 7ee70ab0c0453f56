/*
 * Keeps one XmlSerializer per type in a static dictionary guarded by a lock, so every caller
 * shares a serializer built only once; the generic form forwards its type argument.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Norvatec.SyteVo.Misc.Utils
{
    /// <summary>
    /// Hands out one XmlSerializer per type; building a serializer is costly, so each is kept.
    /// </summary>
    public static class XmlSerializerCreator
    {
        private static readonly Dictionary<Type, XmlSerializer> _serializers = new Dictionary<Type, XmlSerializer>();

        public static XmlSerializer Create(Type type)
        {
            lock (_serializers)
            {
                XmlSerializer serializer;
                // Lookup and insertion happen under the same lock, so two threads asking for a new
                // type cannot both add it.
                if (!_serializers.TryGetValue(type, out serializer))
                {
                    serializer = new XmlSerializer(type);
                    _serializers.Add(type, serializer);
                }
                return serializer;
            }
        }

        public static XmlSerializer Create<T>()
        {
            return Create(typeof(T));
        }
    }
}
