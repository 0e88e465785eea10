// Stand-in for the maker's TelneVia.Common library: the program calls no member of it.
namespace TelneVia.Common.Services.Interfaces
{
    /// <summary>
    /// Window handling for view models.
    /// </summary>
    public interface IWindowService
    {
    }
}
