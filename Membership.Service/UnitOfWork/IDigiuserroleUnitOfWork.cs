/*
 * Unit of work over the FentetorUserRole repository; Complete returns an int.
 */
using Database.Core.Main;
using Database.Data;
using System;

namespace Membership.Service.UnitOfWork
{
    public interface IDigiuserroleUnitOfWork : IDisposable
    {
        IRepository<FentetorUserRole> Digiuserrole { get; }

        int Complete();
    }
}
