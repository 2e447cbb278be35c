/*
 * Builds the object that carries out a template action chosen by an ActionMode value. User actions
 * come by reflection: the mode's attribute names a type, whose constructor is invoked with the
 * selected objects, template and view. Presenters come from a fixed switch and are initialized
 * with the control and template before being returned.
 */
using System;
using System.Collections.Generic;
using EvneVan.PrecisionLaserTemplator.Entity;
using EvneVan.PrecisionLaserTemplator.Framework;
using EvneVan.PrecisionLaserTemplator.Utility;
using System.Reflection;
using EvneVan.PrecisionLaserTemplator.Enumerations;
using EvneVan.PrecisionLaserTemplator.Interface;

namespace EvneVan.PrecisionLaserTemplator.Presenter.TemplateUserActions
{
	public static class UserActionFactory
	{
		public static TemplateUserAction CreateUserAction(ActionMode userAction, List<SelectedTemplateObject> selectedObjects,
		  Template template, ITemplate view)
		{
			ActionModePropertiesAttribute attrib = ActionModeUtility.GetProperties(userAction);

			// A mode with no attribute, or whose attribute names no action type, throws rather
			// than returning null.
			if ((attrib != null) && (attrib.UserAction != null))
			{
				Type[] consArgTypes = { typeof(List<SelectedTemplateObject>), typeof(Template), typeof(ITemplate) };
				// The action type needs a public constructor taking exactly these three parameter
				// types, in this order.
				ConstructorInfo info = attrib.UserAction.GetConstructor(consArgTypes);
				return (TemplateUserAction)info.Invoke(new Object[] { selectedObjects, template, view });
			}
			else
				throw new Exception("Unknown User Action");
		}

		public static IUserActionPresenter CreateUserActionPresenter(ActionMode mode, IUserActionCtrl control, Template template)
		{
			IUserActionPresenter newPresenter = null;

			// Only Move, AddText, Diagnostics and SetPlane get a presenter; other modes return
			// null without initialization.
			switch (mode)
			{
				case ActionMode.Move:
					newPresenter = (IUserActionPresenter)new MovePresenter();
					break;

				case ActionMode.AddText:
					newPresenter = (IUserActionPresenter)new TextPresenter();
					break;

				case ActionMode.Diagnostics:
					newPresenter = (IUserActionPresenter)new DiagnosticsPresenter();
					break;
				case ActionMode.SetPlane:
					newPresenter = (IUserActionPresenter)new SetPlanePresenter();
					break;
			}

			if (newPresenter != null)
			{
				newPresenter.Initialize(control, template);
			}

			return newPresenter;
		}
	}

}
