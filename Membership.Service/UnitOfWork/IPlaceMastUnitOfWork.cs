/*
 * Unit of work over the placemast repository; Complete returns an int.
 */
using Database.Core.Domain;
using Database.Data;
using System;

namespace Membership.Service.UnitOfWork
{
    public interface IPlaceMastUnitOfWork : IDisposable
    {
        IRepository<placemast> PlaceMast { get; }

        int Complete();
    }
}
