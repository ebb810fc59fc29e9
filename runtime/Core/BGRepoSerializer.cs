/*
 * Turns a whole repository into one JSON document and back, through private data classes that
 * mirror tables, fields, keys, views and addons. Write walks the live repo and fills those
 * classes. Read rebuilds it in a fixed order: tables, then fields without settings, then plain
 * field settings, then rows, then formula settings, then cell values, keys, views and finally
 * addons. Objects are created from stored full type names. Fields, keys and view mappings point to
 * each other by id strings that BGId.Parse reads back.
 */
using System.Collections.Generic;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace BansheeGz.BGDatabase
{
    /// <summary>
    /// The database file: UTF-8 JSON holding tables (settings, row ids, fields with their values as text, keys), views and addons.
    /// Every object is created by its class name, so any field, table or addon type loads the same way.
    /// </summary>
    internal static class BGRepoSerializer
    {
        internal const int Version = 1;

        private static readonly JsonSerializerOptions Options = new JsonSerializerOptions
        {
            WriteIndented = true,
            DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingDefault,
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping
        };

        internal static byte[] Write(BGRepo repo)
        {
            var file = new RepoData { Version = Version };
            // Tables are written in ForEachMeta order. Read relies on this order: it pairs
            // file.Metas[i] with metas[i] by index.
            repo.ForEachMeta(meta => file.Metas.Add(WriteMeta(meta)));
            repo.ForEachView(view =>
            {
                var data = new ViewData
                {
                    Id = view.Id.ToString(), Name = view.Name, Comment = view.Comment, System = view.System, Addon = view.Addon
                };
                // A view's fields are written without values; only table fields carry a Values
                // list.
                view.DelegateMeta.ForEachField(field => data.Fields.Add(WriteField(field, false)));
                foreach (var id in view.Mappings.IncludedMetas) data.Metas.Add(id.ToString());
                file.Views.Add(data);
            });
            foreach (var addon in repo.Addons.Addons)
            {
                // Stores the runtime full type name together with the addon's public properties,
                // serialized as its runtime type. Read resolves that name again and deserializes
                // into it.
                file.Addons.Add(new AddonData { Type = addon.GetType().FullName, Config = JsonSerializer.SerializeToElement(addon, addon.GetType(), Options) });
            }
            return JsonSerializer.SerializeToUtf8Bytes(file, Options);
        }

        internal static void Read(BGRepo repo, byte[] content)
        {
            // Throws JsonException on malformed content. The literal null parses to a null object,
            // which the next check reports.
            var file = JsonSerializer.Deserialize<RepoData>(content, Options);
            BGException.ThrowIf(file == null, "Database content is empty");
            // Older or equal versions load; only a newer one is rejected. For example, a file
            // marked 2 against supported version 1 throws.
            BGException.ThrowIf(file.Version > Version, "Database format version {0} is newer than the supported version {1}", file.Version, Version);

            var metas = new List<BGMetaEntity>();
            foreach (var data in file.Metas)
            {
                // Every table exists before any field is made, so a field's later settings can
                // find any table by id.
                var meta = BGMetaEntity.Create(repo, data.Type, BGId.Parse(data.Id), data.Name, data.Config, data.System, data.Addon, data.UniqueName,
                    data.Singleton, data.EmptyName);
                meta.Comment = data.Comment;
                meta.UserDefinedReadonly = data.UserDefinedReadonly;
                meta.ControllerType = data.ControllerType;
                metas.Add(meta);
            }

            var fields = new List<KeyValuePair<BGField, FieldData>>();
            for (var i = 0; i < metas.Count; i++)
            {
                // Fields are created with no settings (withConfig false). Settings are applied in
                // the two passes below, once all fields and then all rows exist.
                foreach (var fieldData in file.Metas[i].Fields) fields.Add(new KeyValuePair<BGField, FieldData>(ReadField(metas[i], fieldData, false), fieldData));
            }

            // settings once every field is there, a formula's once every row is: its units find the fields and rows they name
            ReadFieldSettings(fields, false);
            for (var i = 0; i < metas.Count; i++)
            {
                foreach (var id in file.Metas[i].Entities) metas[i].NewEntity(BGId.Parse(id));
            }
            // Second pass: only fields that are BGFieldCalcI get their settings, now that every
            // row id is known.
            ReadFieldSettings(fields, true);

            foreach (var pair in fields)
            {
                var values = pair.Value.Values;
                if (values == null) continue;
                // Stops at whichever is shorter, the stored values or the table's rows. For
                // example, 5 stored values for 3 rows fill rows 0 to 2 and the extra 2 are
                // ignored. A null Values (none written) skips the field.
                for (var row = 0; row < values.Count && row < pair.Key.Meta.CountEntities; row++) pair.Key.FromString(row, values[row]);
            }

            for (var i = 0; i < metas.Count; i++)
            {
                foreach (var keyData in file.Metas[i].Keys)
                {
                    // Key fields are looked up by id in the key's own table, so they must already
                    // exist; they are created above.
                    var keyFields = keyData.Fields.ConvertAll(id => metas[i].GetField(BGId.Parse(id)));
                    // An index takes only the first listed field; a key takes all of them in
                    // stored order.
                    var key = keyData.Index
                        ? new BGIndex(BGId.Parse(keyData.Id), keyData.Name, keyFields[0])
                        : new BGKey(BGId.Parse(keyData.Id), keyData.Name, keyFields.ToArray());
                    key.IsUnique = keyData.Unique;
                }
            }

            foreach (var data in file.Views)
            {
                var view = new BGMetaView(repo, BGId.Parse(data.Id), data.Name) { Comment = data.Comment, System = data.System, Addon = data.Addon };
                // View fields use the default withConfig, so their settings are applied at once,
                // after all tables, rows and keys exist.
                foreach (var fieldData in data.Fields) ReadField(view.DelegateMeta, fieldData);
                foreach (var id in data.Metas) view.Mappings.Add(BGId.Parse(id));
            }

            foreach (var data in file.Addons)
            {
                var type = BGUtil.GetType(data.Type);
                // Rejects names that do not resolve or resolve to a type that is not a BGAddon,
                // before any cast.
                BGException.ThrowIf(type == null || !typeof(BGAddon).IsAssignableFrom(type), "Unknown addon type [{0}]", data.Type);
                repo.Addons.Add((BGAddon)data.Config.Deserialize(type, Options));
            }
        }

        private static MetaData WriteMeta(BGMetaEntity meta)
        {
            var data = new MetaData
            {
                Type = meta.GetType().FullName, Id = meta.Id.ToString(), Name = meta.Name, Config = meta.ConfigToString(), System = meta.System,
                Addon = meta.Addon, Comment = meta.Comment, UniqueName = meta.UniqueName, Singleton = meta.Singleton, EmptyName = meta.EmptyName,
                UserDefinedReadonly = meta.UserDefinedReadonly, ControllerType = meta.ControllerType
            };
            foreach (var entity in meta) data.Entities.Add(entity.Id.ToString());
            // Table fields are written with values; view fields are not.
            meta.ForEachField(field => data.Fields.Add(WriteField(field, true)));
            foreach (var key in meta.FindKeys()) data.Keys.Add(WriteKey(key, false));
            foreach (var index in meta.FindIndexes()) data.Keys.Add(WriteKey(index, true));
            return data;
        }

        private static FieldData WriteField(BGField field, bool withValues)
        {
            var data = new FieldData
            {
                Type = field.GetType().FullName, Id = field.Id.ToString(), Name = field.Name, Config = field.ConfigToString(), System = field.System,
                Addon = field.Addon, Comment = field.Comment, DefaultValue = field.DefaultValue, Required = field.Required,
                UserDefinedReadonly = field.UserDefinedReadonly, CustomEditorType = field.CustomEditorTypeAsString,
                CustomStringFormatterType = field.CustomStringFormatterTypeAsString
            };
            if (!withValues) return data;
            data.Values = new List<string>(field.Meta.CountEntities);
            // One string per row in row order, so Read can assign them back by row index.
            foreach (var entity in field.Meta) data.Values.Add(field.ToString(entity.Index));
            return data;
        }

        private static void ReadFieldSettings(List<KeyValuePair<BGField, FieldData>> fields, bool formulas)
        {
            foreach (var pair in fields)
            {
                // The is check binds tighter than == and &&. The test is therefore (field is
                // BGFieldCalcI) == formulas: the pass with formulas false handles every other
                // field, and the pass with formulas true handles only BGFieldCalcI fields. Empty
                // or null settings are skipped in both passes.
                if (!string.IsNullOrEmpty(pair.Value.Config) && pair.Key is BGFieldCalcI == formulas) pair.Key.ConfigFromString(pair.Value.Config);
            }
        }

        private static BGField ReadField(BGMetaEntity meta, FieldData data, bool withConfig = true)
        {
            // With withConfig false, a null config goes to Create, and the stored settings are
            // applied later by ReadFieldSettings.
            var field = BGField.Create(meta, data.Type, BGId.Parse(data.Id), data.Name, withConfig ? data.Config : null, data.System, data.Addon, data.DefaultValue, data.Required);
            field.Comment = data.Comment;
            field.UserDefinedReadonly = data.UserDefinedReadonly;
            field.CustomEditorTypeAsString = data.CustomEditorType;
            field.CustomStringFormatterTypeAsString = data.CustomStringFormatterType;
            return field;
        }

        private static KeyData WriteKey(BGKey key, bool isIndex)
        {
            return new KeyData
            {
                Id = key.Id.ToString(), Name = key.Name, Index = isIndex, Unique = key.IsUnique, Fields = key.FindFields().ConvertAll(f => f.Id.ToString())
            };
        }

        /// <summary>
        /// Root object of the file. The list initializers keep collections empty rather than null
        /// when a property is absent from the JSON.
        /// </summary>
        private class RepoData
        {
            public int Version { get; set; }
            public List<MetaData> Metas { get; set; } = new List<MetaData>();
            public List<ViewData> Views { get; set; } = new List<ViewData>();
            public List<AddonData> Addons { get; set; } = new List<AddonData>();
        }

        private class MetaData
        {
            public string Type { get; set; }
            public string Id { get; set; }
            public string Name { get; set; }
            public string Config { get; set; }
            public bool System { get; set; }
            public string Addon { get; set; }
            public string Comment { get; set; }
            public bool UniqueName { get; set; }
            public bool Singleton { get; set; }
            public bool EmptyName { get; set; }
            public bool UserDefinedReadonly { get; set; }
            public string ControllerType { get; set; }
            public List<string> Entities { get; set; } = new List<string>();
            public List<FieldData> Fields { get; set; } = new List<FieldData>();
            public List<KeyData> Keys { get; set; } = new List<KeyData>();
        }

        private class FieldData
        {
            public string Type { get; set; }
            public string Id { get; set; }
            public string Name { get; set; }
            public string Config { get; set; }
            public bool System { get; set; }
            public string Addon { get; set; }
            public string Comment { get; set; }
            public string DefaultValue { get; set; }
            public bool Required { get; set; }
            public bool UserDefinedReadonly { get; set; }
            public string CustomEditorType { get; set; }
            public string CustomStringFormatterType { get; set; }
            /// <summary>
            /// Has no initializer. It stays null for view fields and whenever it is not written,
            /// and Read checks for that.
            /// </summary>
            public List<string> Values { get; set; }
        }

        private class KeyData
        {
            public string Id { get; set; }
            public string Name { get; set; }
            /// <summary>
            /// True when the entry came from FindIndexes; it picks BGIndex over BGKey on Read.
            /// </summary>
            public bool Index { get; set; }
            public bool Unique { get; set; }
            public List<string> Fields { get; set; } = new List<string>();
        }

        private class ViewData
        {
            public string Id { get; set; }
            public string Name { get; set; }
            public string Comment { get; set; }
            public bool System { get; set; }
            public string Addon { get; set; }
            public List<FieldData> Fields { get; set; } = new List<FieldData>();
            public List<string> Metas { get; set; } = new List<string>();
        }

        private class AddonData
        {
            public string Type { get; set; }
            /// <summary>
            /// Kept as a raw JsonElement, because the concrete addon type is only known once Type
            /// has been resolved.
            /// </summary>
            public JsonElement Config { get; set; }
        }
    }
}
