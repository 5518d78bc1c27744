/*
 * Disposable unit of work that exposes only Complete, with no repository.
 */
using Database.Core.Main;
using Database.Data;
using System;

namespace Membership.Service.UnitOfWork
{
    public interface IDigiroleUnitOfWork : IDisposable
    {
        int Complete();
    }
}
