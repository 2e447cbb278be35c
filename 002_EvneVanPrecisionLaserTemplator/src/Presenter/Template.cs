namespace EvneVan.PrecisionLaserTemplator.Presenter
{
    using System.Collections.Generic;
    using Entity;
    using Enumerations;
    using Interface;
    using TemplateUserActions;

    /// <summary>
    /// The presenter of the main template: holds the data, the device manager, the history and the
    /// user action that the view's clicks are given to.
    /// </summary>
    public class Template
    {
        private readonly ITemplate _view;

        public Template(ITemplate view)
        {
            _view = view;
            TemplateData = new TemplateData();
            TemplateHistory = new TemplateHistory(this);
            DeviceManager = new DeviceManager(this);
        }

        public TemplateData TemplateData { get; set; }

        public DeviceManager DeviceManager { get; private set; }

        public TemplateHistory TemplateHistory { get; private set; }

        public TemplateUserAction CurrentUserAction { get; private set; }

        public void SetUserAction(ActionMode mode)
        {
            ClearUserAction();
            CurrentUserAction = UserActionFactory.CreateUserAction(mode, new List<SelectedTemplateObject>(), this, _view);
            CurrentUserAction.Start();
            _view.RefreshView(false);
        }

        /// <summary>
        /// Gives a click, in drawing units, to the current action and performs the action once it
        /// has what it needs. An action that reports itself complete is cleared and dropped.
        /// </summary>
        public void UserClick(double x, double y)
        {
            TemplateUserAction action = CurrentUserAction;
            if (action == null) return;

            action.UserClick(x, y);
            if (action.ShouldPeformAction())
            {
                action.PerformAction();
                if (action.DirtyWhenPerformAction) TemplateData.IsDirty = true;
                if (action.AddHistory) TemplateHistory.AddHistoryPage();
            }

            // The action may have ended itself while performing (CalibrateLaserUserAction does).
            if (action == CurrentUserAction && action.ActionComplete())
            {
                ClearUserAction();
                _view.UserActionCompleted();
            }
            _view.RefreshView(false);
        }

        public void ClearUserAction()
        {
            TemplateUserAction action = CurrentUserAction;
            CurrentUserAction = null;
            if (action != null) action.Clear();
        }

        public void SwitchPage(Page page)
        {
            TemplateData.CurrentPage = page;
        }

        public void PushDataToView(bool fitToPage)
        {
            _view.RefreshView(fitToPage);
        }
    }
}
