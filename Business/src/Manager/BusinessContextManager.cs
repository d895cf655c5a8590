/*
 * Holds the current user, project and team for the business layer, and raises PropertyChanged when
 * one of them is replaced. Each setter compares the new value with the stored one, stores it only
 * if it differs, then raises the event with the property's own name, taken from CallerMemberName.
 */
using Business.Contract.Manager;
using Business.Contract.Model.Project;
using Business.Contract.Model.Team;
using Business.Contract.Model.User;
using PropertyChanged;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Business.Manager
{
    /// <summary>
    /// The class is excluded from automatic change-notification weaving, so each event comes only
    /// from the hand-written setters below.
    /// </summary>
    [DoNotNotify]
	internal class BusinessContextManager : IBusinessContextManager, INotifyPropertyChanged
	{
        private IUser _currentUser;
		public IUser CurrentUser
		{
            get => _currentUser;
            set
            {
                // The static object.Equals is null-safe: setting null over null raises nothing,
                // and a value's own Equals override decides sameness.
                if (Equals(_currentUser, value))
                    return;

                _currentUser = value;
                OnPropertyChanged();
            }
		}

        private IProject _currentProject;
        public IProject CurrentProject
		{
            get => _currentProject;
            set
            {
                if (Equals(_currentProject, value))
                    return;

                _currentProject = value;
                OnPropertyChanged();
            }
		}

        private ITeam _currentTeam;
        public ITeam CurrentTeam
		{
            get => _currentTeam;
            set
            {
                if (Equals(_currentTeam, value))
                    return;

                _currentTeam = value;
                OnPropertyChanged();
            }
		}

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // With no subscribers nothing is raised.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
