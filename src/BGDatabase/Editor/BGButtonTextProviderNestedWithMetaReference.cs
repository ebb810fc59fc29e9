/*
 * Builds nested-field button text from the names of meta items that the nested rows point to. Init
 * must run first to find the first meta reference field in the nested meta. GetButtonText then
 * lists the row count and at most MaxSize names. When the field is not nested, no reference field
 * was found, or there are no rows, it shows a plain message instead.
 */
using BansheeGz.BGDatabase;

namespace BansheeGz.BGDatabase.Editor
{
    //button name provider for nested field: first 10 names, based on row meta references
    public class BGButtonTextProviderNestedWithMetaReference : BGButtonTextProviderI, BGButtonTextProviderInitializableI
    {
        //max size 
        private const int MaxSize = 10;

        //here we'll keep meta reference field
        private BGFieldMetaReference _metaReferenceField;

        //request button text ([ ... ])
        public BGButtonTextResponse GetButtonText(BGButtonTextRequest request)
        {
            var response = new BGButtonTextResponse();

            if(!(request.Field is BGFieldNested nestedField))
            {
                response.Text = "Wrong type of field; only nested is supported";
                return response;
            }

            if (_metaReferenceField == null)
            {
                response.Text = "Can't find meta reference in nested meta";
                return response;
            }


            //get array of nested entities
            var arrayOfEntities = nestedField[request.Entity.Index];
            // A null list and an empty list both show Empty.
            if (arrayOfEntities == null || arrayOfEntities.Count == 0)
            {
                response.Text = "Empty";
                return response;
            }


            response.Text = string.Format("Items: {0}  > ", arrayOfEntities.Count);

            // Example: 12 nested rows give "Items: 12  > ", then ten names joined by "; ", then ";
            // ...". A row with no referenced meta adds "?".
            for (var i = 0; i < arrayOfEntities.Count && i < MaxSize; i++)
            {
                if (i != 0) response.Text += "; ";

                var nestedEntity = arrayOfEntities[i];
                var metaItem = _metaReferenceField[nestedEntity.Index];

                response.Text += metaItem == null ? "?" : metaItem.Name;
            }

            if (arrayOfEntities.Count > MaxSize) response.Text += "; ...";

            return response;
        }

       //use it to initialize - we'll get meta reference field from it
       public void Init(BGButtonTextInitRequest initRequest)
        {
            if (!(initRequest.Field is BGFieldNested nestedField)) return;

            var nestedMeta = nestedField.NestedMeta;
            // The cast yields null when the nested meta has no meta reference field, and
            // GetButtonText then reports that.
            _metaReferenceField = (BGFieldMetaReference) nestedMeta.FindField(f => f is BGFieldMetaReference);
        }
    }
}
