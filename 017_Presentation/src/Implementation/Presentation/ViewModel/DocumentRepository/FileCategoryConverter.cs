using System.Collections.Generic;

using Common.Contract;

using Presentation.Resources.i18n;

namespace Presentation.Implementation.Presentation.ViewModel.DocumentRepository {
    /// <summary>
    /// Turns a file category into its display title or its list of file formats.
    /// </summary>
    public class FileCategoryConverter {
        private IDictionary<global::Presentation.ViewModel.DocumentRepository.FileCategory, IEnumerable<FileFormatType>> _mapping;

        public string Convert(global::Presentation.ViewModel.DocumentRepository.FileCategory fileCategory) {
            switch (fileCategory) {
                case global::Presentation.ViewModel.DocumentRepository.FileCategory.All: {
                        return Strings.DocumentRepositoryFileCategoryAllTitle;
                    }
                case global::Presentation.ViewModel.DocumentRepository.FileCategory.Video: {
                        return Strings.DocumentRepositoryFileCategoryVideoTitle;
                    }
                case global::Presentation.ViewModel.DocumentRepository.FileCategory.Audio: {
                        return Strings.DocumentRepositoryFileCategoryAudioTitle;
                    }
                case global::Presentation.ViewModel.DocumentRepository.FileCategory.Document: {
                        return Strings.DocumentRepositoryFileCategoryDocumentTitle;
                    }
                case global::Presentation.ViewModel.DocumentRepository.FileCategory.Image: {
                        return Strings.DocumentRepositoryFileCategoryImageTitle;
                    }
                // Categories without a title return null, so callers must handle a missing label.
                default:
                    return null;
            }
        }

        /// <summary>
        /// The dictionary indexer throws KeyNotFoundException for a category with no entry, and
        /// nothing in this class fills _mapping.
        /// </summary>
        public IEnumerable<FileFormatType> ConvertFileFormatType(global::Presentation.ViewModel.DocumentRepository.FileCategory fileCategory) =>
            _mapping[fileCategory];
    }
}
