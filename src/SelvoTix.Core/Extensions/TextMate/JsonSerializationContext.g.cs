#pragma warning disable CS0219
#pragma warning disable CS1591
#pragma warning disable CS8600
#pragma warning disable CS8601
#pragma warning disable CS8602
#pragma warning disable CS8604
#pragma warning disable CS8618

namespace SelvoTix.Core.Extensions.TextMate
{
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::TextMateSharp.Grammars.GrammarDefinition))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::TextMateSharp.Grammars.LanguageSnippets))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::TextMateSharp.Grammars.LanguageSnippet))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::TextMateSharp.Grammars.LanguageConfiguration))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::TextMateSharp.Grammars.EnterRule))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::TextMateSharp.Grammars.AutoPair))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::System.Collections.Generic.IList<string>))]
    [global::System.CodeDom.Compiler.GeneratedCode("System.Text.Json.SourceGeneration", "9.0.11.2809")]
    internal sealed partial class JsonSerializationContext : global::System.Text.Json.Serialization.JsonSerializerContext, global::System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
    {
        #region TextMateSharp.Grammars.Contributes

        private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] ContributesPropInit(global::System.Text.Json.JsonSerializerOptions options)
        {
            var properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[3];

            var info0 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Collections.Generic.List<global::TextMateSharp.Grammars.Language>>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::TextMateSharp.Grammars.Contributes),
                Converter = null,
                Getter = static obj => ((global::TextMateSharp.Grammars.Contributes)obj).Languages,
                Setter = static (obj, value) => ((global::TextMateSharp.Grammars.Contributes)obj).Languages = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "Languages",
                JsonPropertyName = "languages",
                AttributeProviderFactory = static () => typeof(global::TextMateSharp.Grammars.Contributes).GetProperty("Languages", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::System.Collections.Generic.List<global::TextMateSharp.Grammars.Language>), global::System.Array.Empty<global::System.Type>(), null),
            };

            properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.Collections.Generic.List<global::TextMateSharp.Grammars.Language>>(options, info0);


            var info2 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Collections.Generic.List<global::TextMateSharp.Grammars.Grammar>>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::TextMateSharp.Grammars.Contributes),
                Converter = null,
                Getter = static obj => ((global::TextMateSharp.Grammars.Contributes)obj).Grammars,
                Setter = static (obj, value) => ((global::TextMateSharp.Grammars.Contributes)obj).Grammars = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "Grammars",
                JsonPropertyName = "grammars",
                AttributeProviderFactory = static () => typeof(global::TextMateSharp.Grammars.Contributes).GetProperty("Grammars", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::System.Collections.Generic.List<global::TextMateSharp.Grammars.Grammar>), global::System.Array.Empty<global::System.Type>(), null),
            };

            properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.Collections.Generic.List<global::TextMateSharp.Grammars.Grammar>>(options, info2);


            var info4 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Collections.Generic.List<global::TextMateSharp.Grammars.Snippet>>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::TextMateSharp.Grammars.Contributes),
                Converter = null,
                Getter = static obj => ((global::TextMateSharp.Grammars.Contributes)obj).Snippets,
                Setter = static (obj, value) => ((global::TextMateSharp.Grammars.Contributes)obj).Snippets = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "Snippets",
                JsonPropertyName = "snippets",
                AttributeProviderFactory = static () => typeof(global::TextMateSharp.Grammars.Contributes).GetProperty("Snippets", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::System.Collections.Generic.List<global::TextMateSharp.Grammars.Snippet>), global::System.Array.Empty<global::System.Type>(), null),
            };

            properties[2] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.Collections.Generic.List<global::TextMateSharp.Grammars.Snippet>>(options, info4);


            return properties;
        }

        private void ContributesSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::TextMateSharp.Grammars.Contributes? value)
        {
            if (value is null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            writer.WritePropertyName(PropName_languages);
            ListLanguageSerializeHandler(writer, value.Languages);
            writer.WritePropertyName(PropName_grammars);
            ListGrammarSerializeHandler(writer, value.Grammars);
            writer.WritePropertyName(PropName_snippets);
            ListSnippetSerializeHandler(writer, value.Snippets);
            writer.WriteEndObject();
        }
        #endregion

        #region TextMateSharp.Grammars.Engines
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::TextMateSharp.Grammars.Engines> Engines
        {
            get => _Engines ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::TextMateSharp.Grammars.Engines>)Options.GetTypeInfo(typeof(global::TextMateSharp.Grammars.Engines));
        }

        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::TextMateSharp.Grammars.Engines> Create_Engines(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::TextMateSharp.Grammars.Engines>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::TextMateSharp.Grammars.Engines> jsonTypeInfo))
            {
                var objectInfo = new global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::TextMateSharp.Grammars.Engines>
                {
                    ObjectCreator = static () => new global::TextMateSharp.Grammars.Engines(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => EnginesPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = static () => typeof(global::TextMateSharp.Grammars.Engines).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, global::System.Array.Empty<global::System.Type>(), null),
                    SerializeHandler = EnginesSerializeHandler
                };

                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::TextMateSharp.Grammars.Engines>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] EnginesPropInit(global::System.Text.Json.JsonSerializerOptions options)
        {
            var properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[1];

            var info0 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::TextMateSharp.Grammars.Engines),
                Converter = null,
                Getter = static obj => ((global::TextMateSharp.Grammars.Engines)obj).VsCode,
                Setter = static (obj, value) => ((global::TextMateSharp.Grammars.Engines)obj).VsCode = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "VsCode",
                JsonPropertyName = "engines",
                AttributeProviderFactory = static () => typeof(global::TextMateSharp.Grammars.Engines).GetProperty("VsCode", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null),
            };

            properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info0);


            return properties;
        }

        private void EnginesSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::TextMateSharp.Grammars.Engines? value)
        {
            if (value is null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            writer.WriteString(PropName_engines, value.VsCode);
            writer.WriteEndObject();
        }
        #endregion

        #region TextMateSharp.Grammars.EnterRule
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::TextMateSharp.Grammars.EnterRule> EnterRule
        {
            get => _EnterRule ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::TextMateSharp.Grammars.EnterRule>)Options.GetTypeInfo(typeof(global::TextMateSharp.Grammars.EnterRule));
        }

        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::TextMateSharp.Grammars.EnterRule> Create_EnterRule(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::TextMateSharp.Grammars.EnterRule>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::TextMateSharp.Grammars.EnterRule> jsonTypeInfo))
            {
                var converter = ExpandConverter(typeof(global::TextMateSharp.Grammars.EnterRule), new global::TextMateSharp.Grammars.EnterRuleJsonConverter(), options, true)!;
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateValueInfo<global::TextMateSharp.Grammars.EnterRule>(options, converter);
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
        #endregion

        #region TextMateSharp.Grammars.EnterRules
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::TextMateSharp.Grammars.EnterRules> EnterRules
        {
            get => _EnterRules ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::TextMateSharp.Grammars.EnterRules>)Options.GetTypeInfo(typeof(global::TextMateSharp.Grammars.EnterRules));
        }

        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::TextMateSharp.Grammars.EnterRules> Create_EnterRules(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::TextMateSharp.Grammars.EnterRules>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::TextMateSharp.Grammars.EnterRules> jsonTypeInfo))
            {
                var objectInfo = new global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::TextMateSharp.Grammars.EnterRules>
                {
                    ObjectCreator = static () => new global::TextMateSharp.Grammars.EnterRules(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => EnterRulesPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = static () => typeof(global::TextMateSharp.Grammars.EnterRules).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, global::System.Array.Empty<global::System.Type>(), null),
                    SerializeHandler = EnterRulesSerializeHandler
                };

                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::TextMateSharp.Grammars.EnterRules>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] EnterRulesPropInit(global::System.Text.Json.JsonSerializerOptions options)
        {
            var properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[1];

            var info0 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Collections.Generic.IList<global::TextMateSharp.Grammars.EnterRule>>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::TextMateSharp.Grammars.EnterRules),
                Converter = null,
                Getter = static obj => ((global::TextMateSharp.Grammars.EnterRules)obj).Rules,
                Setter = static (obj, value) => ((global::TextMateSharp.Grammars.EnterRules)obj).Rules = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "Rules",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::TextMateSharp.Grammars.EnterRules).GetProperty("Rules", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::System.Collections.Generic.IList<global::TextMateSharp.Grammars.EnterRule>), global::System.Array.Empty<global::System.Type>(), null),
            };

            properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.Collections.Generic.IList<global::TextMateSharp.Grammars.EnterRule>>(options, info0);


            return properties;
        }

        private void EnterRulesSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::TextMateSharp.Grammars.EnterRules? value)
        {
            if (value is null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            writer.WritePropertyName(PropName_Rules);
            IListEnterRuleSerializeHandler(writer, value.Rules);
            writer.WriteEndObject();
        }
        #endregion

        #region TextMateSharp.Grammars.Folding
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::TextMateSharp.Grammars.Folding> Folding
        {
            get => _Folding ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::TextMateSharp.Grammars.Folding>)Options.GetTypeInfo(typeof(global::TextMateSharp.Grammars.Folding));
        }

        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::TextMateSharp.Grammars.Folding> Create_Folding(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::TextMateSharp.Grammars.Folding>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::TextMateSharp.Grammars.Folding> jsonTypeInfo))
            {
                var objectInfo = new global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::TextMateSharp.Grammars.Folding>
                {
                    ObjectCreator = static () => new global::TextMateSharp.Grammars.Folding(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => FoldingPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = static () => typeof(global::TextMateSharp.Grammars.Folding).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, global::System.Array.Empty<global::System.Type>(), null),
                    SerializeHandler = FoldingSerializeHandler
                };

                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::TextMateSharp.Grammars.Folding>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] FoldingPropInit(global::System.Text.Json.JsonSerializerOptions options)
        {
            var properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[3];

            var info0 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::TextMateSharp.Grammars.Folding),
                Converter = null,
                Getter = static obj => ((global::TextMateSharp.Grammars.Folding)obj).OffSide,
                Setter = static (obj, value) => ((global::TextMateSharp.Grammars.Folding)obj).OffSide = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "OffSide",
                JsonPropertyName = "offSide",
                AttributeProviderFactory = static () => typeof(global::TextMateSharp.Grammars.Folding).GetProperty("OffSide", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(bool), global::System.Array.Empty<global::System.Type>(), null),
            };

            properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, info0);


            var info1 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::TextMateSharp.Grammars.Markers>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::TextMateSharp.Grammars.Folding),
                Converter = null,
                Getter = static obj => ((global::TextMateSharp.Grammars.Folding)obj).Markers,
                Setter = static (obj, value) => ((global::TextMateSharp.Grammars.Folding)obj).Markers = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "Markers",
                JsonPropertyName = "markers",
                AttributeProviderFactory = static () => typeof(global::TextMateSharp.Grammars.Folding).GetProperty("Markers", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::TextMateSharp.Grammars.Markers), global::System.Array.Empty<global::System.Type>(), null),
            };

            properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::TextMateSharp.Grammars.Markers>(options, info1);


            var info2 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::TextMateSharp.Grammars.Folding),
                Converter = null,
                Getter = static obj => ((global::TextMateSharp.Grammars.Folding)obj).IsEmpty,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "IsEmpty",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::TextMateSharp.Grammars.Folding).GetProperty("IsEmpty", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(bool), global::System.Array.Empty<global::System.Type>(), null),
            };

            properties[2] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, info2);


            return properties;
        }

        private void FoldingSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::TextMateSharp.Grammars.Folding? value)
        {
            if (value is null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            writer.WriteBoolean(PropName_offSide, value.OffSide);
            writer.WritePropertyName(PropName_markers);
            MarkersSerializeHandler(writer, value.Markers);
            writer.WriteBoolean(PropName_IsEmpty, value.IsEmpty);
            writer.WriteEndObject();
        }
        #endregion

        #region TextMateSharp.Grammars.Grammar
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::TextMateSharp.Grammars.Grammar> Grammar
        {
            get => _Grammar ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::TextMateSharp.Grammars.Grammar>)Options.GetTypeInfo(typeof(global::TextMateSharp.Grammars.Grammar));
        }

        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::TextMateSharp.Grammars.Grammar> Create_Grammar(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::TextMateSharp.Grammars.Grammar>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::TextMateSharp.Grammars.Grammar> jsonTypeInfo))
            {
                var objectInfo = new global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::TextMateSharp.Grammars.Grammar>
                {
                    ObjectCreator = static () => new global::TextMateSharp.Grammars.Grammar(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => GrammarPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = static () => typeof(global::TextMateSharp.Grammars.Grammar).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, global::System.Array.Empty<global::System.Type>(), null),
                    SerializeHandler = GrammarSerializeHandler
                };

                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::TextMateSharp.Grammars.Grammar>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
        #endregion
    }
}
#pragma warning restore CS0219
#pragma warning restore CS1591
#pragma warning restore CS8600
#pragma warning restore CS8601
#pragma warning restore CS8602
#pragma warning restore CS8604
#pragma warning restore CS8618
