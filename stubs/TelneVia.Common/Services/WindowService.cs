// Stand-in for the maker's TelneVia.Common library: the program calls no member of it.
using TelneVia.Common.Services.Interfaces;

namespace TelneVia.Common.Services
{
    public class WindowService : IWindowService
    {
    }
}
