namespace ApplicationService.Contract.Media
{
    public enum MediaType
    {
        Photo = 0,

        Video = 1
    }
}
