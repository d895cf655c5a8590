using System;

namespace Presentation.Contract.Provider
{
    /// <summary>
    /// This interface declares details about each library used in the app.
    /// </summary>
    public interface ILibraryCredit
    {
        /// <summary>
        /// Gets the name of the library.
        /// </summary>
        string Title { get; }

        /// <summary>
        /// Gets the description of the library.
        /// </summary>
        string Description { get; }

        /// <summary>
        /// Gets the version of the library.
        /// </summary>
        string Version { get; }

        /// <summary>
        /// Gets the url of the library project.
        /// </summary>
        string ProjectUrl { get; }

        /// <summary>
        /// Gets the url of the library license.
        /// </summary>
        /// <remarks>
        /// Note that in case the library doesn't declare the license url this property is supposed to return the license url of the app and the <see cref="ILibraryCredit.LicenseType"/> to be MIT.
        /// </remarks>
        string LicenseUrl { get; }

        /// <summary>
        /// Gets the type(for example MIT) of the license.
        /// </summary>
        /// <remarks>
        /// Note that in case the library doesn't declare the license type this property is supposed to return the license type of the app(MIT).
        /// </remarks>
        string LicenseType { get; }

        /// <summary>
        /// Gets the text of the license.
        /// </summary>
        /// <remarks>
        /// Note that in case the library doesn't declare the license text this property is supposed to return the license text of the app(MIT license text).
        /// </remarks>
        string LicenseText { get; }
    }
}
