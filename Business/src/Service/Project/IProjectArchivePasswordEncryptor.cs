/*
 * Turns a project archive password into its encrypted string form.
 */
namespace Business.Service.Project
{
    internal interface IProjectArchivePasswordEncryptor
    {
        string Encrypt(string projectArchivePassword);
    }
}
