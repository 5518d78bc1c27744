/*
 * Unit of work over the OrderMast repository; Complete returns an int.
 */
using Database.Core.Domain;
using Database.Data;
using System;

namespace Membership.Service.UnitOfWork
{
    public interface IOrderMastUnitOfWork : IDisposable
    {

        IRepository<OrderMast> OrderMast { get; }

        int Complete();
    }
}
