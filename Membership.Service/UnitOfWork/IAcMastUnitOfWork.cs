/*
 * Unit of work over the AcMast repository; Complete returns an int.
 */
using Database.Core.Domain;
using Database.Data;
using System;

namespace Membership.Service.UnitOfWork
{
    public interface IAcMastUnitOfWork : IDisposable
    {
        IRepository<AcMast> acMast { get; }

        int Complete();
    }
}
