/*
 * Editor support for a single-relation field whose target is a view rather than a meta entity. It
 * provides a settings popup, a text summary of the settings and an add handler. Fields are never
 * built through NewField, only through the handler from GetAddHandler. Across GUI frames,
 * AddHandler.OnGui keeps the chosen view, the ignore-order flag and the delete mode in its fields.
 * AddField then checks the view and passes all three values to a delegate that constructs
 * BGFieldViewRelationSingle.
 */
using System;
using System.Linq;
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
	public partial class BGFieldManagerViewRelationSingle : BGFieldManagerManyRelationsSingle
	{

	    /// <summary>
	    /// Returns an editor action that opens a 400x80 popup and draws the shared relation
	    /// settings, treating the field as a BGAbstractRelationI.
	    /// </summary>
	    public override Action<BGField> GetEditSettings() =>
	        field =>
	        {
	            var fieldConcrete = ((BGFieldViewRelationSingleContract)field);
	            BGPopup.Popup("Upadte field settings", 400, 80, popup => BGFieldManagerRelationA.DrawRelationSettings((BGAbstractRelationI)fieldConcrete));
	        };

	    /// <summary>
	    /// Builds a three-line summary from the view's name, the ignore-order flag and the delete
	    /// mode, using the same casts as GetEditSettings.
	    /// </summary>
	    public override string SettingsToString(BGField field) =>
	        string.Format("View={0}\nIsReversedListOrderIgnored={1}\nOnDelete={2}", 
	            ((BGFieldViewRelationI)(BGFieldViewRelationSingleContract)field).View.Name,
	            ((BGAbstractRelationI)((BGFieldViewRelationSingleContract)field)).IsReversedListOrderIgnored, 
	            ((BGAbstractRelationI)((BGFieldViewRelationSingleContract)field)).OnEntityDeleteMode);
	
	    /// <summary>
	    /// Direct creation from a related meta is rejected, because this field type targets a view
	    /// and is created only through GetAddHandler.
	    /// </summary>
	    public override BGField NewField(BGMetaEntity meta, String name, BGMetaEntity related) => throw new NotSupportedException();

	    /// <summary>
	    /// The delegate given to AddHandler builds the field for the chosen view and copies the two
	    /// relation options onto it with an object initializer.
	    /// </summary>
	    public override BGFieldManagerA.AddHandler GetAddHandler() => new AddHandler((meta, name, view, reversed, deleteMode) => new BGFieldViewRelationSingle(meta, name, view)
	    {
	        IsReversedListOrderIgnored = reversed, OnEntityDeleteMode = deleteMode
	    });


	    internal class AddHandler : BGFieldManagerA.AddHandler
	    {

	        /// <summary>
	        /// These fields outlive one OnGui call, so user choices persist across editor repaints
	        /// until AddField reads them.
	        /// </summary>
	        protected readonly Action<BGMetaEntity, string, BGMetaView, bool, BGEntityDeleteRelationMode> RunAddRelatedField;
	        protected BGMetaView SelectedMetaView;
	        private bool IsReversedListOrderIgnored;
	        protected BGEntityDeleteRelationMode DeleteMode;


	        public AddHandler(Action<BGMetaEntity, string, BGMetaView, bool, BGEntityDeleteRelationMode> runAddRelatedField )
	        {
	            RunAddRelatedField = runAddRelatedField;
	        }

	        public override void OnGui(BGMetaEntity meta, Type fieldType)
	        {
	            BGObjectWithNameList<BGMetaView>.ShowSelectButton("View", "Select a view of target entity",
	                () => BGRepo.I.FindViews().OrderBy(c => c.Name).ToList(), SelectedMetaView, SetMetaView);

	            IsReversedListOrderIgnored = GUILayout.Toggle(IsReversedListOrderIgnored,
	                new GUIContent("Ignore orders", "If this option is on, entities will be always sorted by IDs instead of maintaining order"),
	                BGStyle.Editor_toggle);

	            // The two delete modes are shown as one checkbox: checked maps to RemoveEntity and
	            // unchecked to KeepEntity.
	            DeleteMode = GUILayout.Toggle(DeleteMode==BGEntityDeleteRelationMode.RemoveEntity,
	                new GUIContent("On delete, delete entities", "If this option is on, then when you delete an entity, attached entities will be deleted also. Otherwise they will be just removed from relation, and you'll get to keep them"),
	                BGStyle.Editor_toggle)?BGEntityDeleteRelationMode.RemoveEntity:BGEntityDeleteRelationMode.KeepEntity;

	        }

	        public override void AddField(BGMetaEntity meta, string name, Type fieldType)
	        {
	            // A view deleted after it was selected counts as no selection, so the field is
	            // never created against a removed view.
	            if (SelectedMetaView == null || SelectedMetaView.IsDeleted)
	                throw new BGException("Please select view for related entities");

	            RunAddRelatedField(meta, name, SelectedMetaView, IsReversedListOrderIgnored, DeleteMode);
	        }


	        private void SetMetaView(BGMetaView view)
	        {
	            SelectedMetaView = view;
	        }

	    }

	}
}
