/*
 * Unit of work over the FentetorUser repository, exposed as digiuser; Complete returns an int.
 */
using Database.Data;
using Membership.ViewModel.Models;
using System;

namespace Membership.Service.UnitOfWork
{
    public interface IFentetorUserUnitOfWork : IDisposable
    {
        //user
        IRepository<FentetorUser> digiuser { get; }

        int Complete();
    }
}
