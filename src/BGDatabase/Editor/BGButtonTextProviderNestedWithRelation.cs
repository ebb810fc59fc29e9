/*
 * Builds nested-field button text from the names of rows that the nested rows reference through a
 * single relation. Init picks that relation field, either from the relationName parameter or as
 * the first suitable field in the nested meta. GetButtonText then lists the row count followed by
 * at most MaxSize related names. The attribute registers the class as a built-in provider, and
 * Parameters advertises the one parameter Init reads.
 */
using BansheeGz.BGDatabase;

namespace BansheeGz.BGDatabase.Editor
{
    //button name provider for nested field: first 10 names, based on relation
    [BGButtonTextProvider(Name = "NestedWithRelation", Description = "Use on nested field. The first single relation field is used to get the name of the row (or use relationName parameter to set relation name explicitly)", BuiltIn = true)]
    public class BGButtonTextProviderNestedWithRelation : BGButtonTextProviderI, BGButtonTextProviderInitializableI, BGButtonTextProviderWithParameters
    {
        /// <summary>
        /// Key looked up in the init parameters to choose the relation field by name.
        /// </summary>
        private const string RelationName = "relationName";

        //max size 
        private const int MaxSize = 10;

        //here we'll keep single relation field
        private BGField _field;
        
        //supply parameters
        public string[] Parameters => new[] {RelationName};


        //request button text ([ ... ])
        public BGButtonTextResponse GetButtonText(BGButtonTextRequest request)
        {
            var response = new BGButtonTextResponse();

            if(!(request.Field is BGFieldNested nestedField))
            {
                response.Text = "Wrong type of field; only nested is supported";
                return response;
            }

            if (_field == null)
            {
                response.Text = "Can't find single relation in nested meta";
                return response;
            }

            //get array of nested entities
            var arrayOfEntities = nestedField[request.Entity.Index];
            if (arrayOfEntities == null || arrayOfEntities.Count == 0)
            {
                response.Text = "Empty";
                return response;
            }

            response.Text = string.Format("Items: {0}  > ", arrayOfEntities.Count);

            // Example: 3 nested rows whose relations point to rows named A, nothing and C give
            // "Items: 3  > A; ?; C".
            for (var i = 0; i < arrayOfEntities.Count && i < MaxSize; i++)
            {
                if (i != 0) response.Text += "; ";

                var nestedEntity = arrayOfEntities[i];
                // Both accepted field kinds are read as one entity per nested row. A null value
                // shows as "?".
                var nestedEntityRelation = (BGEntity) _field.GetValue(nestedEntity.Index);

                response.Text += nestedEntityRelation == null ? "?" : nestedEntityRelation.Name;
            }

            if (arrayOfEntities.Count > MaxSize) response.Text += "; ...";

            return response;
        }

        //use it to initialize - we'll get relation field from it
        public void Init(BGButtonTextInitRequest initRequest)
        {
            if (!(initRequest.Field is BGFieldNested nestedField)) return;
            var nestedMeta = (BGMetaNestedContract) nestedField.NestedMeta;

            //check parameter specified by user
            if (initRequest.Parameters != null &&
                initRequest.Parameters.TryGetValue(RelationName, out var relationName) &&
                !string.IsNullOrEmpty(relationName))
            {
                // When a name is given, only that field is tried. If it is missing or of another
                // kind, Init returns with _field still null and makes no automatic choice, so the
                // text reports that no relation was found.
                var field = nestedMeta.GetField(relationName, false);
                if (field != null &&
                    (field is BGFieldRelationSingleContract || field is BGFieldManyRelationsSingleContract))
                {
                    _field = field;
                    return;
                }
            }
            else //parameter not specified - will get first available field
            {
                // A single relation is skipped when its id equals the nested meta's
                // OwnerRelationId. Many-relations single fields are always accepted.
                var recommendedFields = nestedMeta.FindFields(null, f =>
                {
                    if (f is BGFieldRelationSingleContract relationSingle) return relationSingle.Id != nestedMeta.OwnerRelationId;
                    return f is BGFieldManyRelationsSingleContract;
                });
                
                // Only the first match is taken. With no match, _field stays null.
                foreach (var recommendedField in recommendedFields)
                {
                    _field = recommendedField;
                    return;
                }
            }
        }
    }
}
