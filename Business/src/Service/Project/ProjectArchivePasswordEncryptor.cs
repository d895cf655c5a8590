/*
 * Returns one fixed text for any input and ignores the password it is given.
 */
using Business.Contract.Service.Project;

namespace Business.Service.Project
{
    internal class ProjectArchivePasswordEncryptor : IProjectArchivePasswordEncryptor
    {
        public string Encrypt(string projectArchivePassword)
        {
            return "Use master key";
        }
    }
}
