/*
 * Covers the converters: string-to-value maps for enums and other types, file format lookups by
 * extension, MIME type and content bytes, and Json.NET converters. The JSON converters pick a
 * factory by a type key, decode preset JSON into read-only dictionaries and sequences, and turn a
 * JObject into nested dictionaries. Several tests run one converter both ways, writing a value and
 * reading it back, to check that the two directions agree.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Common.Contract;
using Common.Contract.JsonConverter;
using Common.Contract.Logger;
using Common.Converter;
using Common.Converter.EnumConverter;
using Common.EnumConverter;
using Common.Extension;
using Common.Helper;
using Common.JsonConverter;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Program.Tests.Common.Converter
{
    public class ConverterTests
    {
        /// <summary>
        /// Factory registered under the type key "text"; it builds its result from the "value"
        /// property of the config object.
        /// </summary>
        private class TextFactory : IFactory<string>
        {
            public string TypeKey => "text";

            public string From(JToken config) => (string)config["value"];
        }

        [Fact]
        public void AKeyValueEnumConverterFallsBackToItsDefaultsAndWritesJsonAsItsStrings()
        {
            var converter = new KeyValuePairEnumConverter<LogLevel>(
                new Dictionary<string, LogLevel> { { "warning", LogLevel.Warn }, { "error", LogLevel.Error } }, LogLevel.Info);

            // "Warning" does not equal the key "warning", so the converter falls back to its
            // default, Info.
            Assert.Equal(LogLevel.Info, converter.FromString("Warning"));
            // An unmapped enum value converts to null, not to a default string.
            Assert.Null(converter.ToString(LogLevel.Fatal));
            Assert.Equal("[\"error\"]", JsonConvert.SerializeObject(new[] { LogLevel.Error }, converter.ToJsonConverter()));
            Assert.Equal(LogLevel.Warn, JsonConvert.DeserializeObject<LogLevel>("\"warning\"", converter.ToJsonConverter()));
        }

        [Fact]
        public void AKeyValueConverterThrowsForAnUnmappedValue()
        {
            var converter = new KeyValuePairConverter<string, Type>(new Dictionary<string, Type> { { "int", typeof(int) } });

            Assert.Equal(typeof(int), converter.Convert("int"));
            // Unlike the enum converter above, this one has no default, so an unmapped key throws.
            Assert.ThrowsAny<Exception>(() => converter.Convert("long"));
        }

        [Fact]
        public void FileFormatsMapFromExtensionsAndMimeTypesAndBack()
        {
            // The leading dot is part of the input and the upper-case ".JPEG" still maps to Jpg.
            Assert.Equal(FileFormatType.Jpg, ".JPEG".FromExtension());
            // The enum name written by ToString must read back through FromString to the same
            // value.
            Assert.Equal(FileFormatType.Video3gp, new FileFormatTypeConverter().FromString(FileFormatType.Video3gp.ToString()));
            Assert.Equal(FileFormatType.Mp3, FileFormatTypeConverter.FromMimeType("audio/mpeg"));
            Assert.Equal(FileFormatType.Pdf, FileFormatTypeConverter.FromMimeType("application/pdf"));
            Assert.Equal("image/png", FileFormatType.Png.ToMimeType());
            // A directory has no specific MIME type and gets the generic binary one.
            Assert.Equal("application/octet-stream", FileFormatType.Directory.ToMimeType());

            // This converter writes formats as their MIME strings and reads those strings back
            // into formats.
            var json = JsonConvert.SerializeObject(new[] { FileFormatType.Pdf }, new FileFormatTypeMimeStringJsonConverter());
            Assert.Equal("[\"application/pdf\"]", json);
            Assert.Equal(FileFormatType.Pdf, JsonConvert.DeserializeObject<FileFormatType[]>(json, new FileFormatTypeMimeStringJsonConverter())[0]);
        }

        [Fact]
        public void AJpegFoundByItsBytesIsTheImageFormatThatItsExtensionNames()
        {
            var jpeg = new byte[] { 0xFF, 0xD8, 0, 0, 0, 0, 0, 0, 0xFF, 0xD9 };

            // GetFormat is given a function that opens the stream, not an open stream, and decides
            // the format from the content alone.
            var format = ImageHelper.GetFormat(() => new MemoryStream(jpeg));

            // The format found from the content must equal the one that the extension lookup
            // gives.
            Assert.Equal(".jpg".FromExtension(), format);
            Assert.True(format.IsImage());
            Assert.True(".m4a".FromExtension().IsAudio());
            Assert.True(".mpeg".FromExtension().IsVideo());
        }

        [Fact]
        public void TypeConfigJsonIsBuiltByTheFactoryRegisteredForItsType()
        {
            // The registry picks a factory by its TypeKey.
            IJsonTypeConfigFactory<string> registry = new JsonTypeConfigFactoryRegistry<string>(new[] { new TextFactory() });
            var converter = new JsonTypeConfigJsonConverter<string>(registry);

            // The "type" value selects TextFactory, which reads "a" from the "config" object.
            Assert.Equal("a", JsonConvert.DeserializeObject<string>("{\"type\":\"text\",\"config\":{\"value\":\"a\"}}", converter));
            // No factory is registered for "other", so deserializing fails.
            Assert.ThrowsAny<Exception>(() => JsonConvert.DeserializeObject<string>("{\"type\":\"other\"}", converter));
        }

        [Fact]
        public void PresetJsonDecodesToReadOnlyDictionariesAndArraysToSequences()
        {
            // The decorator turns JSON arrays into string sequences; everything else goes to the
            // inner converter, which turns objects, nested ones included, into
            // ReadOnlyDictionary<string, object>.
            var converter = new JsonArrayToEnumerableConverterDecorator<string>(new JsonToReadOnlyDictionaryConverter());

            var decoded = JsonConvert.DeserializeObject<System.Collections.ObjectModel.ReadOnlyDictionary<string, object>>(
                "{\"a\":\"x\",\"b\":[\"p\",\"q\"],\"c\":{\"d\":\"e\"}}", converter);

            Assert.Equal("x", decoded["a"]);
            Assert.Equal(new[] { "p", "q" }, (IEnumerable<string>)decoded["b"]);
            Assert.Equal("e", Assert.IsType<System.Collections.ObjectModel.ReadOnlyDictionary<string, object>>(decoded["c"])["d"]);
        }

        [Fact]
        public void AJsonObjectBecomesNestedDictionariesAndArrays()
        {
            // Objects become IDictionary<string, object>, arrays become object[] and JSON integers
            // come back as long, hence 1L and 2L.
            var dictionary = JObject.Parse("{\"a\":{\"b\":[1,{\"c\":2}]}}").ToDictionary();

            var inner = (object[])((IDictionary<string, object>)dictionary["a"])["b"];
            Assert.Equal(1L, inner[0]);
            Assert.Equal(2L, ((IDictionary<string, object>)inner[1])["c"]);
        }
    }
}
