/*
 * Draws a popup editor for a date/time field and the caption of the button that opens it. The
 * caption shows the stored value, using the field's custom format when one is set. The popup has
 * two panels of integer boxes, one for the date parts and one for the time parts, and each box
 * rebuilds the whole DateTime with one part replaced. Every committed change is written straight
 * into the field at the entity's index, and the field id is recorded on entityContext. A separate
 * settings popup edits the custom format string and offers two presets.
 */
using System;
using System.Globalization;
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGFieldManagerDateTime : BGFieldManagerWithButtonA
    {
        #region protected
        protected override Vector2 PopupSize { get { return new Vector2(550,110); } }


        protected override string GetButtonText(BGField field, BGEntity entity, BGFieldViewContext fieldContext)
        {
			// Fields with custom string formatting take priority over the date/time format below.
			if (field.CustomStringFormatSupported)	return BGUtil.ToString(field, entity.Index);

			var typedField = (BGFieldDateTimeContract) field;

			// A format string that DateTime.ToString rejects throws a FormatException, and the
			// empty catch then falls through to the field's default rendering.
			if (!string.IsNullOrEmpty(typedField.CustomFormat))
				try
				{
					var dateTime = typedField[entity.Index];
					return dateTime.ToString(typedField.CustomFormat, CultureInfo.InvariantCulture);
				}
				catch
				{
				}

			return typedField.ToString(entity.Index);
        }


        protected override void PopupGui(BGEntity entity, BGField field)
        {
			var typedField = (BGFieldDateTimeContract) field;
			// Read once per GUI pass, and every setter below copies the untouched parts from this
			// snapshot, so each committed edit changes exactly one part.
			var dateTime = typedField[entity.Index];

			try
			{
				BGEditorUtility.TabPanel("Date: " + dateTime.ToString("d") + "  (Now)", () =>
				{

					BGEditorUtility.Horizontal(() =>
					{
						//Year
						Edit(field, "Year", dateTime.Year, 50, y =>
						                   {
							                   // Each setter builds a new DateTime. A combination
							                   // that doesn't exist, such as year 0 or day 31 after
							                   // switching to a 30-day month, makes the constructor
							                   // throw, and the catch at the end of this method
							                   // reports it.
							                   typedField[entity.Index] = new DateTime(y, dateTime.Month, dateTime.Day, dateTime.Hour, dateTime.Minute, dateTime.Second, dateTime.Millisecond);

						                   });

						//Month
						Edit(field, "Month", dateTime.Month, 30, m =>
						                    {
							                    typedField[entity.Index] = new DateTime(dateTime.Year, m, dateTime.Day, dateTime.Hour, dateTime.Minute, dateTime.Second, dateTime.Millisecond);
						                    });

						//Day
						Edit(field, $"Day (1-{DateTime.DaysInMonth(dateTime.Year, dateTime.Month)})", dateTime.Day, 30,
							d =>
							{
								// The Day label shows the valid range for the stored year and
								// month, for example 1-29 for February of a leap year.
								typedField[entity.Index] = new DateTime(dateTime.Year, dateTime.Month, d, dateTime.Hour, dateTime.Minute, dateTime.Second, dateTime.Millisecond);
							});

						GUILayout.FlexibleSpace();

						if (BGEditorUtility.Button(new GUIContent("Now", "Set to now"), 60))
						{
							var now = DateTime.Now;

							// Takes today's date from the local clock but keeps the stored time of
							// day.
							typedField[entity.Index] = new DateTime(now.Year, now.Month, now.Day, dateTime.Hour, dateTime.Minute, dateTime.Second, dateTime.Millisecond);
							entityContext.SetLastUpdatedFieldId(field.Id);
						}
					} );

				});
				GUILayout.Space(4);
				BGEditorUtility.TabPanel("Time: " + dateTime.ToString("g") + " (Now)", () =>
				{
					BGEditorUtility.Horizontal(() =>
					{
						//Hours
						Edit(field, "Hours", dateTime.Hour, 30,
							h => { typedField[entity.Index] = new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, h, dateTime.Minute, dateTime.Second, dateTime.Millisecond);});

						//Minutes
						Edit(field, "Minutes", dateTime.Minute, 30,
							m => { typedField[entity.Index] = new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, dateTime.Hour, m, dateTime.Second, dateTime.Millisecond);});

						//Seconds
						Edit(field, "Seconds", dateTime.Second, 30,
							s => { typedField[entity.Index] = new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, dateTime.Hour, dateTime.Minute, s, dateTime.Millisecond);});

						//MilliSeconds
						Edit(field, "Milliseconds", dateTime.Millisecond, 40,
							f => {typedField[entity.Index] = new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, dateTime.Hour,dateTime.Minute, dateTime.Second, f);});

						GUILayout.FlexibleSpace();

						if (BGEditorUtility.Button(new GUIContent("Now", "Set to now"), 60))
						{
							var now = DateTime.Now;

							// The counterpart of the date panel's Now button: keeps the stored
							// date and takes the local clock's time, down to milliseconds.
							typedField[entity.Index] = new DateTime(dateTime.Year, dateTime.Month, dateTime.Day,  now.Hour, now.Minute, now.Second, now.Millisecond);
							entityContext.SetLastUpdatedFieldId(field.Id);
						}
					} );
				});
			}
			catch (Exception e)
			{
				// Shows the exception message inside the popup instead of letting it propagate out
				// of the GUI code.
				BGEditorUtility.ShowInfo(e.Message ?? "Something goes terribly wrong", true);
			}
        }

		/// <summary>
		/// DelayedIntField returns a new number only once the user commits it with Enter or by
		/// leaving the box, so setCurrent runs at most once per edit rather than on every
		/// keystroke. An unchanged value returns early and leaves entityContext untouched.
		/// </summary>
		private void Edit(BGField field, string text, int x, int length, Action<int> setCurrent)
		{
			BGEditorUtility.Label(text);
			var previous = EditorGUILayout.DelayedIntField(x, BGStyle.Editor_textField, GUILayout.Width(length));
			if (previous == x) return;

			setCurrent(previous);
			entityContext.SetLastUpdatedFieldId(field.Id);
		}

		public override Action<BGField> GetEditSettings() => field => ShowSettingsPopup((BGFieldDateTimeContract) field);


        #endregion

        #region private
        private static void ShowSettingsPopup(BGFieldDateTimeContract typedField)
        {
			

			// The text field writes every change straight into CustomFormat. The Presets button
			// opens a context menu whose two items replace the format with
			// BGUtil.DateTimePreset(0) or BGUtil.DateTimePreset(1).
			BGPopup.Popup("Custom date/time format", 400, 80, popup => BGEditorUtility.Horizontal(() =>
			                                                     {
                                                                     BGEditorUtility.TextField(new GUIContent("Custom format: ", "Custom date/time format, use '.NET custom date/time format string' to specify"), typedField.CustomFormat, a => typedField.CustomFormat = a);

                                                                     if (BGEditorUtility.Button("Presets", 80))
                                                                     {

                                                                         //show presets
                                                                         var menu = new GenericMenu();
                                                                         AddPreset(menu, 0);
                                                                         AddPreset(menu, 1);
                                                                         menu.ShowAsContext();

                                                                     }
			                                                     }));

            void AddPreset(GenericMenu menu, int preset)
            {
                menu.AddItem(new GUIContent(BGUtil.DateTimePreset(preset)), false, () => typedField.CustomFormat = BGUtil.DateTimePreset(preset));
            }
        }
		#endregion
	}
}
