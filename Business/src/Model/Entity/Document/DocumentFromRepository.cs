/*
 * Repository item document that adds folder, path and hidden flags to the base document, using the
 * same compare-then-notify setters. Its UpdateFrom runs the shared base copy before copying its
 * own three fields.
 */
using System;
using Business.Contract.Model.Document;
using EntitySynchronizer.Contract.Entity;

namespace Business.Model.Entity.Document
{
    internal class DocumentFromRepository : BaseDocument, IDocumentFromRepository, EntitySynchronizer.Contract.Entity.ISynchronizableEntity<IDocumentFromRepository>
    {
        private bool _isFolder;
        private string _path;
        private bool _isHidden;

        public DocumentFromRepository(string id) : base(id)
        {
        }

        /// <summary>
        ///     Flag to indicate if the repository item is a folder.
        /// </summary>
        public bool IsFolder
        {
            get => _isFolder;
            set
            {
                if (_isFolder == value)
                    return;

                _isFolder = value;
                RaisePropertyChanged(nameof(IsFolder));
            }
        }

        /// <summary>
        ///     The current path of the repository item.
        /// </summary>
        public string Path
        {
            get => _path;
            set
            {
                // Ordinal comparison means a change in letter case alone still updates Path and
                // notifies.
                if (string.Equals(_path, value, StringComparison.Ordinal))
                    return;

                _path = value;
                RaisePropertyChanged(nameof(Path));
            }
        }

        /// <summary>
        ///     Flag to indicate if the repository item is hidden.
        /// </summary>
        public bool IsHidden
        {
            get => _isHidden;
            set
            {
                if (_isHidden == value)
                    return;

                _isHidden = value;
                RaisePropertyChanged(nameof(IsHidden));
            }
        }

        /// <summary>
        /// The base copy runs first, so changes to shared fields such as Name notify before
        /// IsFolder, Path and IsHidden do.
        /// </summary>
        public void UpdateFrom(IDocumentFromRepository entity)
        {
            base.UpdateFrom(entity);

            IsFolder = entity.IsFolder;
            Path = entity.Path;
            IsHidden = entity.IsHidden;
        }

        /// <summary>
        /// This type implements IEntity.Id again, returning the same inherited Id.
        /// </summary>
        string IEntity.Id => Id;
    }
}
