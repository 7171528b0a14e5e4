/*
 * Defines an add-in that produces sitemap output from a project. CanBuild and CanPreview receive
 * the same NameValueCollection of values that Build and Preview take along with the creator and
 * project.
 */
using System;
using System.Collections.Specialized;
using Cyotek.ApplicationServices;

namespace Cyotek.SitemapCreator
{
    public interface ISitemapProvider : IAddin, IDisposable
    {
        #region Properties

        string[] Files { get; }

        #endregion Properties

        #region Methods

        void Build(SitemapCreator creator, SitemapCreatorProject project, NameValueCollection values);

        bool CanBuild(NameValueCollection values);

        bool CanPreview(NameValueCollection values);

        ProviderOutput Preview(SitemapCreator creator, SitemapCreatorProject project, NameValueCollection values);

        #endregion Methods
    }
}
