/*
 * One-way lookup converter built from key/value pairs that throws for any input with no mapping.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Contract.Converter;

namespace Common.Converter
{
    public class KeyValuePairConverter<TFrom, TResult> : IConverter<TFrom, TResult>
    {
        private readonly IDictionary<TFrom, TResult> _mapper;

        public KeyValuePairConverter(IEnumerable<KeyValuePair<TFrom, TResult>> keyValuePairs)
        {
            // Duplicate keys throw ArgumentException here, at construction rather than at lookup.
            _mapper = keyValuePairs.ToDictionary(kvp => kvp.Key, kvp => kvp.Value);
        }

        public TResult Convert(TFrom from)
        {
            if (_mapper.TryGetValue(from, out var to))
            {
                return to;
            }

            // The message gives the input's runtime type name, its value and the target type name.
            throw new Exception($"Cannot convert [{from?.GetType().Name}] -> {from} to [{typeof(TResult).Name}]");
        }
    }
}
