using System;
using System.Collections.Generic;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
 
    /// <summary>
    /// Manage a stack of views. 
    /// </summary>
    [Obsolete]
    public class BGHistoryManager
    {
        /// <summary>
        /// Holds the parent's previous delegates: each Push adds one and each GoBack removes one.
        /// </summary>
        private readonly Stack<BGView> stack = new Stack<BGView>();

        private readonly BGViewWithDelegate parentView;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="parentView">View containing this manager.</param>
        public BGHistoryManager(BGViewWithDelegate parentView)
        {
            this.parentView = parentView;
        }

        /// <summary>
        /// Stack of views.
        /// </summary>
        public Stack<BGView> Stack => stack;


        /// <summary>
        /// Push a new view onto the stack.
        /// </summary>
        /// <param name="backToMessage">View label title. Used in gui.</param>
        /// <param name="view">View to be pushed.</param>
        public void Push(string backToMessage, BGView view)
        {
            // The current delegate is saved before it is replaced, so GoBack can restore it.
            stack.Push(parentView.Delegate);

            //sort of delegate. Also you can set context within view. because at that moment at least parent view is created.
            if (view is BGEntityViewContext.ViewSource source) source.AssignToContext();
            
            //if view provides callback - use it
            if (view is BGHistoryManager.CustomHistoryManagerView customView)
            {
                // A custom view gets GoBack and draws its own back control; any other view is
                // wrapped with a back button above it.
                customView.OnGoBack = GoBack;
                parentView.Delegate = view;
            }
            //default behaviour
            else
                parentView.Delegate = new BGView.DefaultView(() =>
                {
                    BGEditorUtility.Horizontal(()=>
                    {
                        if (BGEditorUtility.Button(BGBasicUi.backButtonText() + backToMessage, 0)) GoBack();
                    });
                    view.Gui();
                });
        }

        private void GoBack()
        {
            // When leaving a nested table, its owner is remembered so the restored entities table
            // can point at that entity; GoBack is reachable only after a Push, so the stack is
            // never empty here.
            BGEntity backToEntity = null;
            //get backToEntity
            if (parentView.Delegate is BGTableNested nested) backToEntity = nested.Owner;

            //go back
            parentView.Delegate = stack.Pop();

            //sort of delegate
            if (parentView.Delegate is BGEntityViewContext.ViewSource source) source.AssignToContext();

            if (backToEntity != null && parentView.Delegate is BGTableEntities) ((BGTableEntities)parentView.Delegate).LastEditRequestEntityId = backToEntity.Id;

            // Ends the current GUI pass, because the delegate being drawn has just been replaced.
            BGEditorUtility.ExitGui();
        }


        /// <summary>
        /// Optional custom history manager view. 
        /// </summary>
        [Obsolete]
        public interface CustomHistoryManagerView
        {
            /// <summary>
            /// Will be called by History manager with delegate to 'back to parentView' action. Use if u decide to manage back to parentView button yourself.
            /// </summary>
            Action OnGoBack { set; }


        }
    }
}
