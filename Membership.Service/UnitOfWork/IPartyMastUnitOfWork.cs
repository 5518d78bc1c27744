/*
 * Unit of work over both PartyMast and AcMast repositories, which share one Complete.
 */
using Database.Core.Domain;
using Database.Data;
using System;

namespace Membership.Service.UnitOfWork
{
    public interface IPartyMastUnitOfWork : IDisposable
    {
        IRepository<PartyMast> partyMast { get; }
        IRepository<AcMast> AcMast { get; }

        int Complete();
    }
}
