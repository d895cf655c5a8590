/*
 * Holds the entities a permission check may inspect: a drawing, a form and an issue each with its
 * latest status history entry, a process, a location, a team, a project and a user. Callers fill
 * in whichever properties apply before evaluation, and any property left unset stays null.
 */
using Business.Contract.Model.Drawing;
using Business.Contract.Model.Form;
using Business.Contract.Model.Form.FormStatus;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Issue.Status;
using Business.Contract.Model.Location;
using Business.Contract.Model.Process;
using Business.Contract.Model.Project;
using Business.Contract.Model.Team;
using Business.Contract.Model.User;
using Business.Contract.Service.Permission.PermissionContext;
using PropertyChanged;

namespace Business.Service.Permission.PermissionContext
{
    public class GlobalPermissionContext : IGlobalPermissionContext
    {
        #region Drawing properties

        public IDrawing Drawing { get;  set; }

        #endregion

        #region Form properties

        public IForm Form { get; set; }
        /// <summary>
        /// Kept next to Form so rules that depend on a form's current status can read it from this
        /// latest history entry.
        /// </summary>
        public IFormStatusHistory FormLatestFormStatusHistory { get; set; }

        #endregion

        #region Issue properties

        public IIssue Issue { get; set; }
        /// <summary>
        /// Plays the same role for Issue that the status history entry above plays for Form.
        /// </summary>
        public IIssueStatusHistory IssueLatestIssueStatusHistory { get; set; }

        #endregion

        #region Process properties
        public IProcess Process { get; set; }
        #endregion

        #region Location properties

        public ILocation Location { get; set; }

        #endregion

        #region Team properties
        public ITeam Team { get; set; }
        #endregion

        #region Project properties
        public IProject Project { get; set; }
        #endregion

        #region User properties
        public IUser User { get; set; }
        #endregion


        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
    }
}
