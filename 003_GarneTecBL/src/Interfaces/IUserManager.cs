/*
 * Contract for signing in with credentials or publicly, reporting success plus a message, and for
 * logging out.
 */
using System;
using System.Threading.Tasks;

namespace GarneTec.BL.Interfaces
{
    public interface IUserManager
    {
        Task<Tuple<bool, string>> LoginAsync(string userName, string password);
        Task<Tuple<bool, string>> LoginPublicAsync();
        void Logout();
    }
}
