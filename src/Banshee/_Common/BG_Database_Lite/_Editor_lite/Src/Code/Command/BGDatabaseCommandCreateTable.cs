/*
 * Builds a table and its fields from a text command. Init reads and checks the table name, and
 * each later AddParameters call turns one "name type [key=value ...]" line into a FieldProto.
 * Execute then creates the table if it is missing and adds each listed field. Fields are built
 * through the static Factories map, keyed by the descriptor name of each field class. Relation,
 * enum and asset fields also read extra key=value parameters to find their target table, enum type
 * or asset loader.
 */
using System;
using BansheeGz.BGDatabase;
using System.Collections.Generic;

namespace BansheeGz.BGDatabase.Editor
{
    public partial class BGDatabaseCommandCreateTable : BGDatabaseCommandA
    {
        /// <summary>
        /// Maps the FieldDescriptor name of each field class to a delegate that builds that field
        /// on a given table from a parsed line. AddParameters and CreateField both look types up
        /// here, so a type missing from this map is rejected as unknown.
        /// </summary>
        private static readonly Dictionary<string, Func<BGMetaEntity, FieldProto, BGField>> Factories;
        
        /// <summary>
        /// Dictionary.Add throws on a repeated key, so two field classes with the same descriptor
        /// name would make this static constructor fail and leave the whole class unusable.
        /// </summary>
        static BGDatabaseCommandCreateTable()
        {
            Factories = new Dictionary<string, Func<BGMetaEntity, FieldProto, BGField>>();
            Factories.Add(GetFieldType(typeof(BGFieldBool)), (meta, add) => new BGFieldBool(meta, add.Name));
            Factories.Add(GetFieldType(typeof(BGFieldBounds)), (meta, add) => new BGFieldBounds(meta, add.Name));
            Factories.Add(GetFieldType(typeof(BGFieldColor)), (meta, add) => new BGFieldColor(meta, add.Name));
            Factories.Add(GetFieldType(typeof(BGFieldDouble)), (meta, add) => new BGFieldDouble(meta, add.Name));
            Factories.Add(GetFieldType(typeof(BGFieldFloat)), (meta, add) => new BGFieldFloat(meta, add.Name));
            Factories.Add(GetFieldType(typeof(BGFieldDecimal)), (meta, add) => new BGFieldDecimal(meta, add.Name));
            Factories.Add(GetFieldType(typeof(BGFieldGuid)), (meta, add) => new BGFieldGuid(meta, add.Name));
            Factories.Add(GetFieldType(typeof(BGFieldId)), (meta, add) => new BGFieldId(meta, add.Name));
            Factories.Add(GetFieldType(typeof(BGFieldInt)), (meta, add) => new BGFieldInt(meta, add.Name));
            Factories.Add(GetFieldType(typeof(BGFieldLong)), (meta, add) => new BGFieldLong(meta, add.Name));
            Factories.Add(GetFieldType(typeof(BGFieldDateTime)), (meta, add) => new BGFieldDateTime(meta, add.Name));
            Factories.Add(GetFieldType(typeof(BGFieldQuaternion)), (meta, add) => new BGFieldQuaternion(meta, add.Name));
            Factories.Add(GetFieldType(typeof(BGFieldRay)), (meta, add) => new BGFieldRay(meta, add.Name));
            Factories.Add(GetFieldType(typeof(BGFieldRay2d)), (meta, add) => new BGFieldRay2d(meta, add.Name));
            Factories.Add(GetFieldType(typeof(BGFieldRect)), (meta, add) => new BGFieldRect(meta, add.Name));
            Factories.Add(GetFieldType(typeof(BGFieldString)), (meta, add) => new BGFieldString(meta, add.Name));
            Factories.Add(GetFieldType(typeof(BGFieldText)), (meta, add) => new BGFieldText(meta, add.Name));
            Factories.Add(GetFieldType(typeof(BGFieldVector2)), (meta, add) => new BGFieldVector2(meta, add.Name));
            Factories.Add(GetFieldType(typeof(BGFieldVector3)), (meta, add) => new BGFieldVector3(meta, add.Name));
            Factories.Add(GetFieldType(typeof(BGFieldVector4)), (meta, add) => new BGFieldVector4(meta, add.Name));
            Factories.Add(GetFieldType(typeof(BGFieldBoolNullable)), (meta, add) => new BGFieldBoolNullable(meta, add.Name));
            Factories.Add(GetFieldType(typeof(BGFieldColorNullable)), (meta, add) => new BGFieldColorNullable(meta, add.Name));
            Factories.Add(GetFieldType(typeof(BGFieldDoubleNullable)), (meta, add) => new BGFieldDoubleNullable(meta, add.Name));
            Factories.Add(GetFieldType(typeof(BGFieldFloatNullable)), (meta, add) => new BGFieldFloatNullable(meta, add.Name));
            Factories.Add(GetFieldType(typeof(BGFieldGuidNullable)), (meta, add) => new BGFieldGuidNullable(meta, add.Name));
            Factories.Add(GetFieldType(typeof(BGFieldIntNullable)), (meta, add) => new BGFieldIntNullable(meta, add.Name));
            Factories.Add(GetFieldType(typeof(BGFieldKeyCode)), (meta, add) => new BGFieldKeyCode(meta, add.Name));
            Factories.Add(GetFieldType(typeof(BGFieldListBool)), (meta, add) => new BGFieldListBool(meta, add.Name));
            Factories.Add(GetFieldType(typeof(BGFieldListColor)), (meta, add) => new BGFieldListColor(meta, add.Name));
            Factories.Add(GetFieldType(typeof(BGFieldListDouble)), (meta, add) => new BGFieldListDouble(meta, add.Name));
            Factories.Add(GetFieldType(typeof(BGFieldListFloat)), (meta, add) => new BGFieldListFloat(meta, add.Name));
            Factories.Add(GetFieldType(typeof(BGFieldListGuid)), (meta, add) => new BGFieldListGuid(meta, add.Name));
            Factories.Add(GetFieldType(typeof(BGFieldListInt)), (meta, add) => new BGFieldListInt(meta, add.Name));
            Factories.Add(GetFieldType(typeof(BGFieldListLong)), (meta, add) => new BGFieldListLong(meta, add.Name));
            Factories.Add(GetFieldType(typeof(BGFieldListQuaternion)), (meta, add) => new BGFieldListQuaternion(meta, add.Name));
            Factories.Add(GetFieldType(typeof(BGFieldListString)), (meta, add) => new BGFieldListString(meta, add.Name));
            Factories.Add(GetFieldType(typeof(BGFieldListVector2)), (meta, add) => new BGFieldListVector2(meta, add.Name));
            Factories.Add(GetFieldType(typeof(BGFieldListVector3)), (meta, add) => new BGFieldListVector3(meta, add.Name));
            Factories.Add(GetFieldType(typeof(BGFieldListVector4)), (meta, add) => new BGFieldListVector4(meta, add.Name));
            Factories.Add(GetFieldType(typeof(BGFieldLongNullable)), (meta, add) => new BGFieldLongNullable(meta, add.Name));
            Factories.Add(GetFieldType(typeof(BGFieldQuaternionNullable)), (meta, add) => new BGFieldQuaternionNullable(meta, add.Name));
            // Asset-backed fields go through CreateAsset so that an optional loader given in the
            // line's parameters is attached to the new field.
            Factories.Add(GetFieldType(typeof(BGFieldUnityFont)), (meta, add) => CreateAsset(add, new BGFieldUnityFont(meta, add.Name)));
            Factories.Add(GetFieldType(typeof(BGFieldUnityMaterial)), (meta, add) => CreateAsset(add, new BGFieldUnityMaterial(meta, add.Name)));
            Factories.Add(GetFieldType(typeof(BGFieldUnityObject)), (meta, add) => CreateAsset(add, new BGFieldUnityObject(meta, add.Name)));
            Factories.Add(GetFieldType(typeof(BGFieldUnityPrefab)), (meta, add) => CreateAsset(add, new BGFieldUnityPrefab(meta, add.Name)));
            Factories.Add(GetFieldType(typeof(BGFieldUnitySprite)), (meta, add) => CreateAsset(add, new BGFieldUnitySprite(meta, add.Name)));
            Factories.Add(GetFieldType(typeof(BGFieldUnityTexture)), (meta, add) => CreateAsset(add, new BGFieldUnityTexture(meta, add.Name)));
            Factories.Add(GetFieldType(typeof(BGFieldUnityTexture2d)), (meta, add) => CreateAsset(add, new BGFieldUnityTexture2d(meta, add.Name)));
            Factories.Add(GetFieldType(typeof(BGFieldUnityAudioClip)), (meta, add) => CreateAsset(add, new BGFieldUnityAudioClip(meta, add.Name)));
            Factories.Add(GetFieldType(typeof(BGFieldUnitySpriteMultiple)), (meta, add) => CreateAsset(add, new BGFieldUnitySpriteMultiple(meta, add.Name)));
            Factories.Add(GetFieldType(typeof(BGFieldReferenceToUnityObject)), (meta, add) => new BGFieldReferenceToUnityObject(meta, add.Name));
            Factories.Add(GetFieldType(typeof(BGFieldReferenceListMV)), (meta, add) => new BGFieldReferenceListMV(meta, add.Name));
            Factories.Add(GetFieldType(typeof(BGFieldReferenceToEntityGo)), (meta, add) => new BGFieldReferenceToEntityGo(meta, add.Name));
            Factories.Add(GetFieldType(typeof(BGFieldReferenceToEntityGoList)), (meta, add) => new BGFieldReferenceToEntityGoList(meta, add.Name));
            Factories.Add(GetFieldType(typeof(BGFieldReferenceToUnityObjectList)), (meta, add) => new BGFieldReferenceToUnityObjectList(meta, add.Name));
            Factories.Add(GetFieldType(typeof(BGFieldVector2Nullable)), (meta, add) => new BGFieldVector2Nullable(meta, add.Name));
            Factories.Add(GetFieldType(typeof(BGFieldVector3Nullable)), (meta, add) => new BGFieldVector3Nullable(meta, add.Name));
            Factories.Add(GetFieldType(typeof(BGFieldVector4Nullable)), (meta, add) => new BGFieldVector4Nullable(meta, add.Name));
            // Relation fields need the target table, which GetMetaRow resolves from the parameters
            // before the field is built.
            Factories.Add(GetFieldType(typeof(BGFieldRelationSingle)), (meta, add) => new BGFieldRelationSingle(meta, add.Name, GetMetaRow(add, meta)));
            Factories.Add(GetFieldType(typeof(BGFieldRelationMultiple)), (meta, add) => new BGFieldRelationMultiple(meta, add.Name, GetMetaRow(add, meta)));
            Factories.Add(GetFieldType(typeof(BGFieldNested)), (meta, add) => new BGFieldNested(meta, add.Name));
            // The four enum variants share GetEnumType, so each one needs the enum type named in
            // its parameters.
            Factories.Add(GetFieldType(typeof(BGFieldEnum)), (meta, add) => new BGFieldEnum(meta, add.Name, GetEnumType(add, meta)));
            Factories.Add(GetFieldType(typeof(BGFieldEnumByte)), (meta, add) => new BGFieldEnumByte(meta, add.Name, GetEnumType(add, meta)));
            Factories.Add(GetFieldType(typeof(BGFieldEnumShort)), (meta, add) => new BGFieldEnumShort(meta, add.Name, GetEnumType(add, meta)));
            Factories.Add(GetFieldType(typeof(BGFieldEnumList)), (meta, add) => new BGFieldEnumList(meta, add.Name, GetEnumType(add, meta)));
            Factories.Add(GetFieldType(typeof(BGFieldColorAdvanced)), (meta, add) => new BGFieldColorAdvanced(meta, add.Name));
        }

        //T is UnityEngine.Object
        private static BGField CreateAsset<T>(FieldProto proto, BGFieldUnityAssetA<T> field) where T : UnityEngine.Object
        {
            // The same field instance is returned, with a loader attached only when the line
            // carried parameters.
            AddAssetLoaderIfPresent(field, proto);
            return field;
        }

        //T is UnityEngine.Object
        private static BGField CreateAsset<T>(FieldProto proto, BGFieldUnityAssetArrayA<T> field) where T : UnityEngine.Object
        {
            AddAssetLoaderIfPresent(field, proto);
            return field;
        }

        /// <summary>
        /// Reads key=value parameters and, if any are present, attaches a new loader to the field.
        /// With parameters present, a loader name is required, so stray parameters on an asset
        /// field raise an error. For the bundle loader, the asset bundle name is required too.
        /// </summary>
        private static void AddAssetLoaderIfPresent(BGAssetLoaderA.WithLoaderI field, FieldProto proto)
        {
            //if has mutch parameters, add loader
            var parameters = proto.Parameters;
            // No parameters means no loader, and the field keeps whatever its constructor gave it.
            if (parameters == null || parameters.Length == 0) return;

            //read parameters
            string loaderName = null;
            string assetBundle = null;
            for (var i = 0; i < parameters.Length; i++)
            {
                var parameter = parameters[i];
                // Empty entries are skipped, but any other entry must hold exactly one '='. A
                // value that itself contains '=' splits into three parts and is rejected.
                if (string.IsNullOrEmpty(parameter)) continue;
                var split = parameter.Split('=');
                if (split.Length != 2)
                    throw new BGException("Failed to parse paremeter {0}. line:{1}", parameter, proto.Line);

                var name = split[0];
                var value = split[1];
                // The key is lower-cased before it is matched against LoaderName and
                // AssetBundleName. Any other key throws, unlike GetArg, which ignores unknown
                // entries.
                switch (name.ToLower())
                {
                    case LoaderName:
                        loaderName = value;
                        break;
                    case AssetBundleName:
                        assetBundle = value;
                        break;
                    default:
                        throw new BGException("Failed to parse paremeter {0}. line:{1}. '{2}' is not valid loader arguments. Allowed (case i)= " + LoaderName + " or " + AssetBundleName, parameter, proto.Line, name);
                }

            }
            // An asset bundle name alone is not enough, because a loader name is required whenever
            // parameters are given.
            if (loaderName == null) throw new BGException("Failed to read loader name. line:{0}", proto.Line);

            //create loader
            var types = BGAssetLoaderA.LoaderTypes;

            Type loaderType = null;
            foreach (var type in types)
            {
                // The match is against the type's full name and is exact and case-sensitive, so a
                // namespace-qualified name is needed.
                if (String.Equals(type.FullName, loaderName))
                {
                    loaderType = type;
                    break;
                }
            }
            if (loaderType == null) throw new BGException("Failed to find loader. line:{0} {1}", proto.Line, loaderName);

            // If the created object is not a BGAssetLoaderA, "as" yields null, which the null case
            // below reports.
            var loader = Activator.CreateInstance(loaderType) as BGAssetLoaderA;
            switch (loader)
            {
                case null:
                    throw new BGException("Failed to create loader. line:{0} {1}", proto.Line, loaderName);
                // Only the bundle loader uses the asset bundle name. For other loaders a given
                // bundle name is read and then ignored.
                case BGAssetLoaderAssetBundle bundleLoader:
                    if (assetBundle == null)
                        throw new BGException("Failed to read asset bundle name. line:{0}", proto.Line);
                    bundleLoader.AssetBundle = assetBundle;
                    break;
            }
            field.AssetLoader = loader;
        }

        /// <summary>
        /// Looks up the EnumTypeName argument and resolves it through BGUtil.GetType. A missing or
        /// empty argument throws, naming the line, table and field.
        /// </summary>
        private static Type GetEnumType(FieldProto proto, BGMetaEntity meta)
        {
            var type = GetArg(EnumTypeName, proto.Parameters);
            if (String.IsNullOrEmpty(type))
                throw new BGException("Failed to add field {0}. Entity {1}, field {2}. " + EnumTypeName + " must be specified", proto.Line, meta.Name, proto.Name);

            return BGUtil.GetType(type);
        }

        /// <summary>
        /// Resolves the RowName argument to a table in the same repository as the table being
        /// built. Both a missing argument and an unknown table name throw.
        /// </summary>
        private static BGMetaEntity GetMetaRow(FieldProto proto, BGMetaEntity meta)
        {
            var rowName = GetArg(RowName, proto.Parameters);
            if (String.IsNullOrEmpty(rowName))
                throw new BGException("Failed to add field {0}. Entity {1}, field {2}. " + RowName + " must be specified", proto.Line, meta.Name, proto.Name);

            var rowMeta = meta.Repo.GetMeta(rowName);
            if (rowMeta == null)
                throw new BGException("Failed to add field {0}. {1} - no such entity", proto.Line, rowName);
            return rowMeta;
        }

        /// <summary>
        /// Returns the value of the first entry whose key equals argName, or null if there is none.
        /// The key match is exact and case-sensitive, and malformed entries are silently skipped.
        /// For example, with ["a=1", "bad", "a=2"] and argName "a", the result is "1".
        /// </summary>
        private static string GetArg(string argName, string[] parameters)
        {
            if (parameters == null) return null;
            foreach (var parameter in parameters)
            {
                if (string.IsNullOrEmpty(parameter)) continue;
                var split = parameter.Split('=');
                if (split.Length != 2) continue;

                var name = split[0];
                var value = split[1];
                if (string.Equals(argName, name)) return value;
            }
            return null;
        }

        public static string GetFieldType(Type type)
        {
            // Takes the first non-inherited FieldDescriptor attribute. A type without one makes
            // indexing [0] throw, so every type registered in Factories must carry the attribute.
            return (type.GetCustomAttributes(typeof(BGField.FieldDescriptor), false)[0] as BGField.FieldDescriptor).Name;
        }

        /// <summary>
        /// tokens[2] holds the table name, which is why fewer than three tokens is a usage error.
        /// The name must also pass BGMetaObject.CheckName before any field lines are accepted.
        /// </summary>
        public override void Init(BGRepo repo, int line, string[] tokens)
        {
            base.Init(repo, line, tokens);
            if (tokens.Length < 3)
                throw new BGException("{0} command usage : {0} <meta table name>", Name, line);
            metaRow = tokens[2];
            var error = BGMetaObject.CheckName(metaRow);
            if (error != null) throw new BGException("Failed to execute {0}. line:{1}. {2}", Name, line, error);
        }

        /// <summary>
        /// Name of the table to create or extend. It is set in Init and read in Execute.
        /// </summary>
        private string metaRow;

        //field name, field type, [optional parameters for field creation]
        readonly List<FieldProto> fieldProtos = new List<FieldProto>();
        /// <summary>
        /// Either identifier selects this command.
        /// </summary>
        public override string[] Identifiers
        {
            get { return new[] {CreateTableIdentifier, CreateMetaTableIdentifier}; }
        }

        public override int Stages
        {
            get { return 2; }
        }

        /// <summary>
        /// Parses one field line split on spaces, with empty entries dropped, so parameter values
        /// cannot contain spaces. For example, "hp T a=1 b=2" gives name "hp", type "T" and
        /// parameters ["a=1", "b=2"], a length of 4 - 2 = 2.
        /// </summary>
        public override void AddParameters(int line, string command)
        {
            var split = command.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (split.Length < 2)
                throw new BGException("{0} command usage : {0} {{<field name> <field type> [optional field creation parameters]}}+", Name, line);
            var name = split[0];
            var type = split[1];

            // An unknown type fails here, at parse time, before Execute touches the repository.
            if (!Factories.ContainsKey(type)) throw new BGException("Failed to execute {0}. line:{1}. Unknown field type: {2}", Name, line, type);

            // With only a name and a type, Parameters stays null. The readers of parameters all
            // check for null.
            if (split.Length == 2)
            {
                fieldProtos.Add(new FieldProto(line, name, type));
                return;
            }

            var length = split.Length - 2;
            var additional = new string[length];
            Array.Copy(split, 2, additional, 0, length);
            fieldProtos.Add(new FieldProto(line, name, type, additional));
        }

        /// <summary>
        /// Runs after all lines are parsed. An existing table is reused, and the fields are added
        /// in the order their lines appeared.
        /// </summary>
        public override void Execute()
        {
            // The new BGMetaRow is not kept, and the table is fetched from repo by name on the
            // next line.
            if (!(repo.HasMeta(metaRow))) new BGMetaRow(repo, metaRow);
            var meta = repo[metaRow];
            foreach (var fieldProto in fieldProtos)
            {
                CreateField(fieldProto, meta);
            }
        }

        /// <summary>
        /// Public and static so that fields can be added to any table from a FieldProto without a
        /// command instance.
        /// </summary>
        public static void CreateField(FieldProto fieldProto, BGMetaEntity meta)
        {
            // A field whose name already exists on the table is skipped without error. This also
            // drops a later line that repeats a name within the same command.
            if (meta.GetField(fieldProto.Name, false) != null) return;

            Func<BGMetaEntity, FieldProto, BGField> factory;
            // The type is checked again here because callers of this public method may pass a
            // FieldProto that never went through AddParameters.
            if (!Factories.TryGetValue(fieldProto.Type, out factory)) throw new BGException("Failed to add field. line:{0}. Unknown type: {1}", fieldProto.Line, fieldProto.Type);

            // ReSharper disable once UnusedVariable
            var field = factory(meta, fieldProto);
        }

        /// <summary>
        /// Returns a fresh instance, so the table name and field list from one use are not shared
        /// with the next.
        /// </summary>
        public override BGDatabaseCommandI Create()
        {
            return new BGDatabaseCommandCreateTable();
        }

        /// <summary>
        /// One parsed field line: its source line, used in error messages, plus the field name,
        /// type key and optional raw key=value parameters.
        /// </summary>
        public class FieldProto
        {
            public readonly int Line;
            public readonly string Name;
            public readonly string Type;
            /// <summary>
            /// This is null when the line had only a name and a type, not an empty array.
            /// </summary>
            public readonly string[] Parameters;

            public FieldProto(int line, string name, string type)
            {
                Line = line;
                Name = name;
                Type = type;
            }

            public FieldProto(int line, string name, string type, string[] parameters) : this(line, name, type)
            {
                Parameters = parameters;
            }
        }
    }
}
