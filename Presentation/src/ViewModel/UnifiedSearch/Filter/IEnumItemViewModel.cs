/*
 * A filter choice with an id, a title and a function that supplies its image stream.
 */
using System;
using System.IO;

namespace Presentation.ViewModel.UnifiedSearch.Filter
{
    public interface IEnumItemViewModel
    {
        string Id { get; }

        string Title { get; }

        Func<Stream> Image { get; }
    }
}
