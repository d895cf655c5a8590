/*
 * Maps a FileCategory to its localized title and to the file formats it covers. Each format list
 * is built once per instance by filtering every declared FileFormatType value with the format
 * extension predicates. The lists are materialized with ToList at construction, so they are fixed
 * for the life of the converter.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Common.Contract;
using Common.Extension;

using Presentation.Resources.i18n;

namespace Presentation.Implementation.Presentation.ViewModel.DocumentRepository {
    public class FileCategoryConverter {
        /// <summary>
        /// Every declared FileFormatType value, read once for the type and shared by the mappings
        /// of all instances.
        /// </summary>
        private static readonly FileFormatType[] _fileFormatTypes = (FileFormatType[])Enum.GetValues(typeof(FileFormatType));

        /// <summary>
        /// All has no formats to filter by (every file); a document is any file that is no video,
        /// audio or image.
        /// </summary>
        private IDictionary<global::Presentation.ViewModel.DocumentRepository.FileCategory, IEnumerable<FileFormatType>> _mapping = new Dictionary<global::Presentation.ViewModel.DocumentRepository.FileCategory, IEnumerable<FileFormatType>> {
            { global::Presentation.ViewModel.DocumentRepository.FileCategory.All, null },
            { global::Presentation.ViewModel.DocumentRepository.FileCategory.Video, _fileFormatTypes.Where(f => f.IsVideo()).ToList() },
            { global::Presentation.ViewModel.DocumentRepository.FileCategory.Audio, _fileFormatTypes.Where(f => f.IsAudio()).ToList() },
            { global::Presentation.ViewModel.DocumentRepository.FileCategory.Document, _fileFormatTypes.Where(f => !f.IsAudioVisual() && !f.IsImage()).ToList() },
            { global::Presentation.ViewModel.DocumentRepository.FileCategory.Image, _fileFormatTypes.Where(f => f.IsImage()).ToList() }
        };

        /// <summary>
        /// Returns the localized title for each of the five known categories. Any other value, such
        /// as an out-of-range cast integer, falls through to the default case.
        /// </summary>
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
                // A category without a case gives null here, while ConvertFileFormatType throws
                // for a missing key, so the two methods fail differently on unknown input.
                default:
                    return null;
            }
        }

        /// <summary>
        /// The dictionary indexer throws KeyNotFoundException for a category with no entry.
        /// </summary>
        public IEnumerable<FileFormatType> ConvertFileFormatType(global::Presentation.ViewModel.DocumentRepository.FileCategory fileCategory) =>
            _mapping[fileCategory];
    }
}
