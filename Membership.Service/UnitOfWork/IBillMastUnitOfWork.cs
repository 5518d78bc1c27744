/*
 * Unit of work over the BillMast repository; Complete returns an int.
 */
using Database.Core.Domain;
using Database.Data;
using System;

namespace Membership.Service.UnitOfWork
{
    public interface IBillMastUnitOfWork : IDisposable
    {
        IRepository<BillMast> BillMast { get; }

        int Complete();
    }
}
