/*
 * Builds document and account numbers from a PostgreSQL stored procedure and a configurable number
 * mask, and adds several lookups: primary-id allocation, config values, raw SQL reads, and party
 * and membership records. A new number flows from CreateNewTransactionNumber or
 * CreateNewAccountNumber through newBillNo or newAcNo into newNo, which calls GetNewNoAddSequence
 * on the caller's context. The raw parts returned by the procedure then go to
 * setAccountNoAsPerNoMask, which finds the mask for the NoMast and concatenates its elements in
 * order. The injected context and login model are shared by every method: the context supplies
 * repositories and the connection string, and the login model supplies the active prefixes and
 * ids.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using Membership.Service.UnitOfWork;
using Database.Core.Domain;
using Membership.ViewModel.Models;
using Database.Data;
using Database.Data.DbTenant;
using Membership.ViewModel;
using Npgsql;
using Microsoft.EntityFrameworkCore;
using Database.ViewModel.Utils;
using System.Data.Common;
using AcMast = Database.Core.Domain.AcMast;
using AllMast = Membership.ViewModel.Models.AllMast;
using LocSec = Database.Core.Domain.LocSec;
using MemShipAcNoSetting = Database.Core.Domain.MemShipAcNoSetting;
using TradeItConfig = Database.Core.Domain.TradeItConfig;
using UserConfigSub = Database.Core.Domain.UserConfigSub;

namespace Membership.Service.Services.SPService
{
    /// <summary>
    /// Number generation runs on the tranContext passed in by the caller, so the procedure call
    /// joins whatever transaction that context holds. Mask, NoMast and account lookups go through
    /// repositories built on the injected Context.
    /// </summary>
    public class SPService: ISPService
    {
        /// <summary>
        /// Injected context; every repository below wraps it, and its connection string is reused
        /// for the raw Npgsql connections opened in GetNewPrimaryIdSmall, GetValue and
        /// Executereader.
        /// </summary>
        private readonly AcsampleDbContext Context;
        private readonly IRepository<LocSec> _locRepository;
        private readonly IRepository<AcMast> _accountRepository;
        private readonly IRepository<NoMastMask> _nomastMaskRepository;
        private readonly IRepository<NoMast> _noMastRepository;
        private readonly IRepository<NoMask> NoMaskRepository;
        private readonly IRepository<Database.Core.Domain.AcNoSec> AcNoSecRepository;
        private readonly IRepository<AcMast> AcMastRepository;
        private readonly IRepository<LocSec> LocSecRepository;
        private readonly IRepository<TradeItConfig> TradeItConfigRepository;
        private readonly IRepository<MemShipAcNoSetting> MemShipAcNoSettingRepository;
        private readonly IRepository<Database.Core.Domain.ElementAc> ElementAcRepository;
        private readonly IPartyMastUnitOfWork partyMastUnitOfWork;
        private readonly IRepository<UserConfigSub> UserConfigSubRepository;
        private readonly ITenantGetter TenantGetter;
        /// <summary>
        /// Session data read for location and section prefixes and for the active ph and section
        /// ids when numbers are generated.
        /// </summary>
        private readonly LoginModel loginModel;
        private readonly IRepository<Database.Core.Domain.AllMast> AllMastRepository;

        /// <summary>
        /// All repositories are created here over the same Context instance, so they share one
        /// change tracker and one connection configuration. The unit of work and tenant getter are
        /// stored as given.
        /// </summary>
        public SPService(AcsampleDbContext Context
            , IPartyMastUnitOfWork partyMastUnitOfWork
            , LoginModel _loginModel  
            , ITenantGetter TenantGetter)
        {
            this.Context = Context;
            this._locRepository = new Repository<LocSec>(Context);
            this._noMastRepository = new Repository<NoMast>(Context);
            this._nomastMaskRepository = new Repository<NoMastMask>(Context);
            this.NoMaskRepository = new Repository<NoMask>(Context);
            this._accountRepository = new Repository<AcMast>(Context);
            this.AcNoSecRepository = new Repository<Database.Core.Domain.AcNoSec>(Context);
            this.AcMastRepository = new Repository<AcMast>(Context);
            this.LocSecRepository = new Repository<LocSec>(Context);
            this.TradeItConfigRepository = new Repository<TradeItConfig>(Context);
            this.MemShipAcNoSettingRepository = new Repository<MemShipAcNoSetting>(Context);
            this.ElementAcRepository = new Repository<Database.Core.Domain.ElementAc>(Context);
            this.partyMastUnitOfWork = partyMastUnitOfWork;
            this.loginModel = _loginModel;
            this.UserConfigSubRepository = new Repository<UserConfigSub>(Context);
            this.TenantGetter = TenantGetter;
            this.AllMastRepository = new Repository<Database.Core.Domain.AllMast>(Context);
        }

        /// <summary>
        /// Asks the procedure GetNewPrimaryIDSmall for the next id of the named table and returns
        /// it as a string.
        /// </summary>
        public string GetNewPrimaryIdSmall(string TableName)
        {
            String returnId = string.Empty;

            // Exceptions are caught and thrown again, so callers see any connection or procedure
            // failure.
            try
            {
                using NpgsqlConnection conn = new NpgsqlConnection(Context.Database.GetConnectionString());
                // The procedure's second argument is written as a null literal in the SQL text,
                // and the id is read from the output parameter after execution.
                NpgsqlCommand cmd = new NpgsqlCommand("call GetNewPrimaryIDSmall(@tblName,null)", conn);

                // Add Parameters to SPROC
                IDbDataParameter paramID = cmd.CreateParameter();
                paramID.Direction = ParameterDirection.Input;
                paramID.ParameterName = "@tblName";
                paramID.Value = TableName;
                IDbDataParameter paramRetVal = cmd.CreateParameter();
                paramRetVal.Direction = ParameterDirection.Output;
                paramRetVal.ParameterName = "@returnId";
                paramRetVal.Size = 10;

                cmd.Parameters.Add(paramID);
                cmd.Parameters.Add(paramRetVal);

                // Execute the command
                cmd.Connection.Open();
                cmd.ExecuteNonQuery();
                // The output value is converted with ToString, so the id comes back in whatever
                // text form the procedure produced.
                returnId = paramRetVal.Value.ToString();
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return returnId;
        }

        /// <summary>
        /// Creates a transaction number for the NoMast found by GetAllMastById(""), using the login
        /// model's prefixes and active ids. A matching AllMast row is expected, because its
        /// NoMastId is read without a check.
        /// </summary>
        public Number CreateNewTransactionNumber(AcsampleDbContext tranContext)
        {
            var nomast = GetAllMastById("");
            string locpfix =  loginModel.LocPfix;
            string secpfix = loginModel.SecPfix;
            string nomastId = nomast.NoMastId;
            string locId = loginModel.ActivePhId;
            // Both locId and phId come from ActivePhId here.
            string phId = loginModel.ActivePhId;
            string secId = loginModel.ActiveSecId;
            string AddSq = "";

            // A fixed date goes to the procedure as the number date. The account path uses
            // 1/1/1900 through the shorter newNo overload.
            DateTime dt = DateTime.Parse("1/1/2000");

            return newBillNo(tranContext, nomastId, locId, phId, secId, locpfix, secpfix, dt,AddSq);
        }

        /// <summary>
        /// Three steps: fetch the raw counter parts from the procedure, lay them out by the
        /// NoMast's mask, then prepend the location and section prefixes if the NoMast is set up to
        /// be prefixed that way.
        /// </summary>
        private Number newBillNo(AcsampleDbContext tranContext, string nomastId, string locId, string phId, string secId, string locpfix, string secpfix, DateTime date, string AddSq)
        {
            Number objNewVoucherNo;

            objNewVoucherNo = newNo(tranContext, nomastId, locId, phId, secId, date, null, null, string.Empty, string.Empty, locpfix, secpfix,string.Empty, AddSq);
            objNewVoucherNo = setAccountNoAsPerNoMask(objNewVoucherNo, nomastId);

            // This is a second lookup of the same NoMast; the prefixes are prepended only when
            // BrPrefixType equals LocSecWise, on top of anything the mask already produced.
            if (getByID(nomastId).BrPrefixType == (int)PrefixDefinition.LocSecWise)
            {
                objNewVoucherNo.no = filllocsecprefix(objNewVoucherNo.no, locpfix, secpfix);
            }

            return objNewVoucherNo;
        }

        /// <summary>
        /// Prepends the section prefix first and then the location prefix, so the location prefix
        /// ends up outermost. For example, no "17" with secpfix "S1" and locpfix "L2" gives "S117"
        /// and then "L2S117". A null or empty prefix is skipped, and each prefix is trimmed.
        /// </summary>
        private string filllocsecprefix(string strNo, string locpfix, string secpfix)
        {
            string strNewAccNo = strNo;

            if (secpfix != null && secpfix != string.Empty)
                strNewAccNo = secpfix.Trim() + strNewAccNo;

            if (locpfix != null && locpfix != string.Empty)
                strNewAccNo = locpfix.Trim() + strNewAccNo;
            return strNewAccNo;
        }


        /// <summary>
        /// Public form of the private date-taking newNo: it calls GetNewNoAddSequence with an
        /// explicit date and copies the outputs into a Number. It does not apply a mask, so callers
        /// get the procedure's raw no and parts.
        /// </summary>
        public Number NumberGeneration(AcsampleDbContext tranContext, string nomastID, string locID, string phId, string secID, DateTime dt, string districtId, string talukId,
          string districtCode, string talukCode, string locPfix, string secPfix, string parentIdPfix, string AddSq)
        {
            Number objVoucherNo = new Number();
            IDbDataParameter paramNomastId = new NpgsqlParameter("@NoMastId", nomastID);
            paramNomastId.Direction = ParameterDirection.Input;
            IDbDataParameter paramDate = new NpgsqlParameter("@date", dt);
            paramDate.Direction = ParameterDirection.Input;
            IDbDataParameter paramLocId = new NpgsqlParameter("@NoLocId", locID);
            paramLocId.Direction = ParameterDirection.Input;
            IDbDataParameter paramsecId = new NpgsqlParameter("@NoSecId", secID);
            paramsecId.Direction = ParameterDirection.Input;
            IDbDataParameter paramphid = new NpgsqlParameter("@PhID", phId);
            paramphid.Direction = ParameterDirection.Input;
            // Null district, taluk and AddSq values are sent as DBNull so the procedure receives
            // SQL NULL instead of a missing parameter.
            IDbDataParameter paramDistId = new NpgsqlParameter("@ShgDistrictID", districtId != null ? districtId : System.DBNull.Value);
            paramDistId.Direction = ParameterDirection.Input;
            IDbDataParameter paramtalukId = new NpgsqlParameter("@ShgTalukID", talukId != null ? talukId : System.DBNull.Value);
            paramtalukId.Direction = ParameterDirection.Input;
            IDbDataParameter paramAddSq = new NpgsqlParameter("@AddSq", AddSq != null ? AddSq : System.DBNull.Value);
            paramAddSq.Direction = ParameterDirection.Input;
           
            
            // Eight output parameters follow. Their positions in the SQL text are null literals,
            // and they are appended to the parameter list so their Value can be read after the
            // call.
            IDbDataParameter paramOutSFix = new NpgsqlParameter("@mOutSFix", 15);
            paramOutSFix.Direction = ParameterDirection.Output;
            paramOutSFix.DbType = DbType.String;
            paramOutSFix.Size = 15;

            IDbDataParameter paramOutPFix = new NpgsqlParameter("@mOutPFix", 15);
            paramOutPFix.Direction = ParameterDirection.Output;
            paramOutPFix.DbType = DbType.String;
            paramOutPFix.Size = 15;

            IDbDataParameter paramOutVcNo = new NpgsqlParameter("@mOutVcno", 4);
            paramOutVcNo.Direction = ParameterDirection.Output;
            paramOutVcNo.DbType = DbType.Int32;
            paramOutVcNo.Size = 4;

            IDbDataParameter paramOutNo = new NpgsqlParameter("@mOutNo", 50);
            paramOutNo.Direction = ParameterDirection.Output;
            paramOutNo.DbType = DbType.String;
            paramOutNo.Size = 20;
            
            IDbDataParameter paramNoGenCode = new NpgsqlParameter("@mNoGenCode", 10);
            paramNoGenCode.Direction = ParameterDirection.Output;
            paramNoGenCode.DbType = DbType.String;
            paramNoGenCode.Size = 10;

            IDbDataParameter paramSQPosition = new NpgsqlParameter("@mSQPosition", 4);
            paramSQPosition.Direction = ParameterDirection.Output;
            paramSQPosition.DbType = DbType.Int32;
            paramSQPosition.Size = 4;

            IDbDataParameter paramSQSaparator = new NpgsqlParameter("@mSQSaparator", 10);
            paramSQSaparator.Direction = ParameterDirection.Output;
            paramSQSaparator.DbType = DbType.String;
            paramSQSaparator.Size = 10;

            IDbDataParameter paramEnableAddSq = new NpgsqlParameter("@mEnableAddSq", 4);
            paramEnableAddSq.Direction = ParameterDirection.Output;
            paramEnableAddSq.DbType = DbType.Int32;
            paramEnableAddSq.Size = 4;

            // Execute SP GetNewNoAddSequence
            tranContext.Database.ExecuteSqlRaw("call GetNewNoAddSequence(@NoMastId,@date,@NoLocId,@NoSecId,@PhID,@ShgDistrictID,@ShgTalukID,@AddSq,null,null,null,null"
                                                     + ",null,null,null,null)"
                                                     , paramNomastId, paramDate, paramLocId, paramsecId, paramphid, paramDistId, paramtalukId, paramAddSq, paramOutSFix, paramOutPFix, paramOutVcNo, paramOutNo,
                                                      paramNoGenCode, paramSQPosition, paramSQSaparator, paramEnableAddSq);
            // Get Values from SP
            object mOutSFix = paramOutSFix.Value;
            object mOutPFix = paramOutPFix.Value;
            object mOutVcno = paramOutVcNo.Value;
            object mNo = paramOutNo.Value;
            object mNoGenCode = paramNoGenCode.Value;
            object mSQSaparator = paramSQSaparator.Value;

            objVoucherNo.phId = phId;
            objVoucherNo.sPfix = mOutSFix.ToString().Trim();           
            objVoucherNo.pPfix = mOutPFix.ToString().Trim();
            // A missing counter is the one output checked before use; it stops generation with an
            // exception rather than producing a number without a sequence part.
            if (mOutVcno == null || mOutVcno == DBNull.Value)
            {
                throw new Exception(@"Invalid Number (Number is Empty)");
            }
            // The counter is parsed from its text form, so vcNo holds the numeric value without
            // any padding; padding is added later by the mask.
            objVoucherNo.vcNo = (int.Parse(mOutVcno.ToString().Trim()));
            objVoucherNo.no = (mNo.ToString().Trim());
            objVoucherNo.locPfix = locPfix;
            objVoucherNo.secPfix = secPfix;
            // District, taluk and parent prefixes are not returned by the procedure; they are
            // copied from the arguments so mask elements can use them.
            objVoucherNo.districtCode = districtCode;
            objVoucherNo.talukCode = talukCode;
            objVoucherNo.acPfix = parentIdPfix;
            objVoucherNo.noGenCode = mNoGenCode.ToString();
            objVoucherNo.sqSaparator = mSQSaparator.ToString();
            return objVoucherNo;
        }

        /// <summary>
        /// Builds a time-stamped id: "A", the last two digits of the year, the day of the year
        /// padded to three digits, and HHmmss. For example, a year ending in 24, day 65 and
        /// 14:07:09 gives "A24065140709". Two calls within the same second give the same value.
        /// </summary>
        public string GetTransNo(DateTime dtEntryDate)
        {
            // Remove(0, 2) drops the first two characters, which for a four-digit year leaves its
            // last two digits.
            string yearPart = dtEntryDate.Year.ToString().Remove(0, 2);
            string dayPart = dtEntryDate.DayOfYear.ToString().PadLeft(3, '0');
            string timePart = dtEntryDate.ToString("HHmmss");
            return "A" + yearPart + dayPart + timePart;
        }

        /// <summary>
        /// Looks up the account head linked to the NoMast through AcNoSec and generates an account
        /// number under it. The loginModel parameter shadows the field, so newAcNo receives the
        /// parameter's prefixes and ids; the locpfix and secpfix locals come from the field. An
        /// AcNoSec row is expected, because Acmastid is read from it without a check.
        /// </summary>
        public Number CreateNewAccountNumber<T>(AcsampleDbContext tranContext, string noMastId, LoginModel loginModel, string strAdSeq)
        {
            var acNoSec = GetAcNoSecById(noMastId);
            string locpfix = this.loginModel.LocPfix;
            string secpfix = this.loginModel.SecPfix;
            string acHeadId = acNoSec.Acmastid;
            int mResult = 0, loopCount = 0;
            Number objNewAccNo = null;


            // Both counters start at zero, so this branch runs once and objNewAccNo is set.
            if (mResult == 0 && loopCount == 0)
                objNewAccNo = newAcNo(tranContext, noMastId, acHeadId, loginModel.ActivePhId, loginModel.ActivePhId, loginModel.ActiveSecId, loginModel.LocPfix, loginModel.SecPfix, strAdSeq);
            return objNewAccNo;
        }


        /// <summary>
        /// Fetches the parent account's Pfix when an account head id is given and passes it on as
        /// parentIdPfix, which the mask's Ac element prints. The raw number is then laid out by the
        /// NoMast's mask. No location and section prefixes are added here, unlike newBillNo.
        /// </summary>
        private Number newAcNo(AcsampleDbContext tranContext, string nomastId, string acheadId, string locId, string phId, string secId, string locpfix, string secpfix, string AddSq)
        {
            string parentIdPfix = string.Empty;
            if (acheadId != string.Empty)
            {
                // SingleOrDefault yields null when the account does not exist and throws if
                // several accounts share the id.
                parentIdPfix = _accountRepository.GetAsQuery(q => q.AcMastId == acheadId).Select(s => s.Pfix).SingleOrDefault();
            }
            var objNewAccNo = newNo(tranContext, nomastId, locId, phId, secId, null, null, string.Empty, string.Empty, locpfix, secpfix, parentIdPfix, AddSq);
            return setAccountNoAsPerNoMask(objNewAccNo, nomastId);
        }

        /// <summary>
        /// Overload without a date: it fills in 1/1/1900 and forwards to the full newNo.
        /// </summary>
        private Number newNo(AcsampleDbContext tranContext, string nomastID, string locId, string phId, string secID, string districtId, string talukId, string districtCode, string talukCode, string locPfix, string secPfix, string parentIdPfix, string AddSq)
        {
            DateTime dt = DateTime.Parse("1/1/1900");

            return newNo(tranContext, nomastID, locId, phId, secID, dt, districtId, talukId,
           districtCode, talukCode,
           locPfix, secPfix, parentIdPfix, AddSq);
        }
       
        /// <summary>
        /// Calls GetNewNoAddSequence on the given context and copies its outputs into a new Number.
        /// The procedure supplies sPfix, pPfix, vcNo, no, noGenCode and sqSaparator, and the
        /// caller's prefixes and codes are stored beside them for the mask step. Running on
        /// tranContext means the counter change commits or rolls back with the caller's
        /// transaction.
        /// </summary>
        private Number newNo(DbContext tranContext, string nomastID, string locID, string phId, string secID, DateTime dt, string districtId, string talukId,
           string districtCode, string talukCode, string locPfix, string secPfix, string parentIdPfix, string AddSq)
        {
            Number objVoucherNo = new Number();
            #region Params for SP

            IDbDataParameter paramNomastId = new NpgsqlParameter("@NoMastId", nomastID);
            paramNomastId.Direction = ParameterDirection.Input;
            IDbDataParameter paramDate = new NpgsqlParameter("@date", dt);
            paramDate.Direction = ParameterDirection.Input;
            IDbDataParameter paramLocId = new NpgsqlParameter("@NoLocId", locID);
            paramLocId.Direction = ParameterDirection.Input;
            IDbDataParameter paramsecId = new NpgsqlParameter("@NoSecId", secID);
            paramsecId.Direction = ParameterDirection.Input;
            IDbDataParameter paramphid = new NpgsqlParameter("@PhID", phId);
            paramphid.Direction = ParameterDirection.Input;
            // Null district, taluk and AddSq values become DBNull so the procedure sees SQL NULL.
            IDbDataParameter paramDistId = new NpgsqlParameter("@ShgDistrictID", districtId != null ? districtId : System.DBNull.Value);
            paramDistId.Direction = ParameterDirection.Input;
            IDbDataParameter paramtalukId = new NpgsqlParameter("@ShgTalukID", talukId != null ? talukId : System.DBNull.Value);
            paramtalukId.Direction = ParameterDirection.Input;
            IDbDataParameter paramAddSq = new NpgsqlParameter("@AddSq", AddSq != null ? AddSq : System.DBNull.Value);
            paramAddSq.Direction = ParameterDirection.Input; ;

            // Output parameters are bound in the procedure's output order; the SQL text passes
            // null literals in those positions, and the values are read back from these objects
            // afterwards.
            IDbDataParameter paramOutSFix = new NpgsqlParameter("@mOutSFix", 15);
            paramOutSFix.Direction = ParameterDirection.Output;
            paramOutSFix.DbType = DbType.String;
            paramOutSFix.Size = 15;

            IDbDataParameter paramOutPFix = new NpgsqlParameter("@mOutPFix", 15);
            paramOutPFix.Direction = ParameterDirection.Output;
            paramOutPFix.DbType = DbType.String;
            paramOutPFix.Size = 15;

            IDbDataParameter paramOutVcNo = new NpgsqlParameter("@mOutVcno", 4);
            paramOutVcNo.Direction = ParameterDirection.Output;
            paramOutVcNo.DbType = DbType.Int32;
            paramOutVcNo.Size = 4;

            IDbDataParameter paramOutNo = new NpgsqlParameter("@mOutNo", 50);
            paramOutNo.Direction = ParameterDirection.Output;
            paramOutNo.DbType = DbType.String;
            paramOutNo.Size = 50;

            IDbDataParameter paramNoGenCode = new NpgsqlParameter("@mNoGenCode", 10);
            paramNoGenCode.Direction = ParameterDirection.Output;
            paramNoGenCode.DbType = DbType.String;
            paramNoGenCode.Size = 10;

            IDbDataParameter paramSQPosition = new NpgsqlParameter("@mSQPosition", 4);
            paramSQPosition.Direction = ParameterDirection.Output;
            paramSQPosition.DbType = DbType.Int32;
            paramSQPosition.Size = 4;

            IDbDataParameter paramSQSaparator = new NpgsqlParameter("@mSQSaparator", 10);
            paramSQSaparator.Direction = ParameterDirection.Output;
            paramSQSaparator.DbType = DbType.String;
            paramSQSaparator.Size = 10;

            IDbDataParameter paramEnableAddSq = new NpgsqlParameter("@mEnableAddSq", 4);
            paramEnableAddSq.Direction = ParameterDirection.Output;
            paramEnableAddSq.DbType = DbType.Int32;
            paramEnableAddSq.Size = 4;

            #endregion

            // Execute SP GetNewNoAddSequence
            tranContext.Database.ExecuteSqlRaw("call GetNewNoAddSequence(@NoMastId,@date,@NoLocId,@NoSecId,@PhID,@ShgDistrictID,@ShgTalukID,@AddSq,null,null,null,null"
                                                     + ",null,null,null,null)"
                                                     , paramNomastId, paramDate, paramLocId, paramsecId, paramphid, paramDistId, paramtalukId, paramAddSq, paramOutSFix, paramOutPFix, paramOutVcNo, paramOutNo,
                                                      paramNoGenCode, paramSQPosition, paramSQSaparator, paramEnableAddSq);
            // Get Values from SP
            object mOutSFix = paramOutSFix.Value;
            object mOutPFix = paramOutPFix.Value;
            object mOutVcno = paramOutVcNo.Value;
            object mNo = paramOutNo.Value;
            object mNoGenCode = paramNoGenCode.Value;
            object mSQSaparator = paramSQSaparator.Value;

            objVoucherNo.phId = phId;
            objVoucherNo.sPfix = mOutSFix.ToString().Trim();
            objVoucherNo.pPfix = mOutPFix.ToString().Trim();
            // The counter output is required; without it no number can be built, so an exception
            // is thrown.
            if (mOutVcno == null || mOutVcno == DBNull.Value)
            {
                throw new Exception(@"Invalid Number (Number is Empty)");
            }
            objVoucherNo.vcNo = (int.Parse(mOutVcno.ToString().Trim()));
            objVoucherNo.no = (mNo.ToString().Trim());
            objVoucherNo.locPfix = locPfix;
            objVoucherNo.secPfix = secPfix;
            objVoucherNo.districtCode = districtCode;
            objVoucherNo.talukCode = talukCode;
            objVoucherNo.acPfix = parentIdPfix;
            // noGenCode and sqSaparator are copied unchanged, without Trim, unlike the prefix
            // outputs above.
            objVoucherNo.noGenCode = mNoGenCode.ToString();
            objVoucherNo.sqSaparator = mSQSaparator.ToString();
            return objVoucherNo;
        }

        /// <summary>
        /// Resolves the mask for the NoMast, loads its ordered elements, and rewrites number.no
        /// from them. Any no text set by the procedure is discarded by setNoAsPerNoMask.
        /// </summary>
        private Number setAccountNoAsPerNoMask(Number number, string strNomastID)
        {
            string strNoMaskID;
            List<NoMaskDet> noMaskDetTable;

            strNoMaskID = getNoMaskIdByNoMastID(strNomastID);
            noMaskDetTable = getNomaskDetByNomaskID(strNoMaskID);

            return setNoAsPerNoMask(number, noMaskDetTable);
        }

        /// <summary>
        /// Picks the mask in three tiers. First comes a mask mapped directly to this NoMast. Next
        /// comes a generic mapping with no NoMastId, narrowed to the NoMast's type when that type
        /// is non-zero. Last comes the fixed id "#NOMASK1".
        /// </summary>
        private string getNoMaskIdByNoMastID(string strNoMastId)
        {
            string strNoMaskID = GetNoMaskIDByCondi(f => f.NoMastId == strNoMastId);
            if (string.IsNullOrEmpty(strNoMaskID))
            {
                var nomast = getByID(strNoMastId);
                var predicate = PredicateBuilder.True<NoMastMask>();
                predicate = predicate.And(c => c.NoMastId == null);

                // A NoMastType of 0 leaves the type filter off, so any generic mapping with a null
                // NoMastId can match.
                if (nomast.NoMastType != 0)
                {
                    predicate = predicate.And(c => c.NoMastType == nomast.NoMastType.ToString());
                }

                strNoMaskID = GetNoMaskIDByCondi(predicate);
            }
            if (string.IsNullOrEmpty(strNoMaskID))
                strNoMaskID = "#NOMASK1";
            return strNoMaskID;
        }

        /// <summary>
        /// Applies the given condition to NoMastMask rows whose R is 0 and returns the single
        /// matching mask id. It returns null when none match and throws when more than one match.
        /// </summary>
        private string GetNoMaskIDByCondi(Expression<Func<NoMastMask, bool>> condi)
        {
            return _nomastMaskRepository.GetAsQuery(q => q.R == 0)
                        .Where(condi).Select(s => s.NoMaskID).SingleOrDefault();
        }

        private NoMast getByID(string nomastID)
        {
            return _noMastRepository.Get(nomastID);
        }

        private List<NoMaskDet> getNomaskDetByNomaskID(string nomaskID)
        {
            // Single throws if no active mask or more than one matches; the mask's detail rows are
            // returned sorted by NoElementOrd, the order in which elements are written.
            return NoMaskRepository.GetAsQuery(w => w.R == 0 && w.T == 0 && w.NoMaskId == nomaskID).Include(i => i.NoMaskDet).Single()
                .NoMaskDet.OrderBy(o => o.NoElementOrd).ToList();
        }

        /// <summary>
        /// Rebuilds number.no by walking the mask elements in order. Each element's text comes from
        /// a Number field chosen by the element type. An element with a width is left-padded to
        /// that width with its prefix character. An element without a width gets its separator
        /// placed before or after its text, depending on SaparatorPosition. shortAc collects only
        /// the PNo, VNo and SNo parts, with the same padding and separators.
        /// </summary>
        private Number setNoAsPerNoMask(Number number, List<NoMaskDet> curNoMaskDetTable)
        {
            number.no = string.Empty;
            number.pZero = string.Empty;

            int noElementType;
            int elementWidth;
            int mSQPosition;
            char prefixchar;

            string mSQSaparator;
            string mStr = string.Empty;
            string strShort = string.Empty;
            // The list is sorted again here, so the output follows NoElementOrd even if a caller
            // passes an unsorted list.
            curNoMaskDetTable = curNoMaskDetTable.OrderBy(o => o.NoElementOrd).ToList();
            foreach (NoMaskDet dRow in curNoMaskDetTable)
            {
                noElementType = dRow.NoElementType;
                elementWidth = dRow.ElementWidth;
                strShort = string.Empty;
                mSQSaparator = dRow.Saparator == null ? string.Empty : dRow.Saparator;
                mSQPosition = dRow.SaparatorPosition;

                // char.Parse needs a string of exactly one character, so a multi-character
                // PrefixChar throws. A blank value falls back to padding with spaces.
                if (dRow.PrefixChar.ToString() != "")
                    prefixchar = char.Parse(dRow.PrefixChar);
                else
                    prefixchar = char.Parse(" ");

                switch (noElementType)
                {
                    case (int)MaskDefinition.Loc:
                        mStr = number.locPfix.Trim();
                        break;
                    case (int)MaskDefinition.Sec:
                        // When the location and section prefixes are equal, the section element
                        // prints zeros instead of repeating the prefix. For example, width 2
                        // yields "00".
                        if (number.locPfix.Equals(number.secPfix))
                        {
                            mStr = "0";
                            prefixchar = char.Parse("0");
                        }
                        else
                        {
                            mStr = number.secPfix.Trim();
                        }
                        break;
                    case (int)MaskDefinition.Ac:
                        mStr = number.acPfix.Trim();
                        break;
                    case (int)MaskDefinition.PNo:
                        mStr = number.pPfix.Trim();
                        strShort = mStr;
                        break;
                    case (int)MaskDefinition.VNo:
                        // The counter is written without padding here; any leading zeros come from
                        // the width step below. For example, vcNo 42 at width 5 with prefix '0'
                        // gives "00042".
                        mStr = number.vcNo.ToString().Trim();
                        strShort = mStr;
                        break;
                    case (int)MaskDefinition.SNo:
                        mStr = number.sPfix.Trim();
                        strShort = mStr;
                        break;
                    case (int)MaskDefinition.District:
                        mStr = number.districtCode.Trim();
                        break;
                    case (int)MaskDefinition.Taluk:
                        mStr = number.talukCode.Trim();
                        break;
                }

                // A positive width takes precedence; the separator of that element is ignored in
                // this branch.
                if (elementWidth > 0)
                {
                    mStr = mStr.PadLeft(elementWidth, prefixchar);
                    number.no = number.no + mStr;
                    number.shortAc = number.shortAc + strShort;
                }
                else if (mSQSaparator != string.Empty)
                {
                    if (mSQPosition == 0)
                    {
                        number.no = number.no + mSQSaparator.Trim() + mStr;
                        number.shortAc = number.shortAc + mSQSaparator.Trim() + strShort;
                    }
                    else
                    {
                        number.no = number.no + mStr + mSQSaparator.Trim();
                        number.shortAc = number.shortAc + strShort + mSQSaparator.Trim();
                    }
                }
                else
                {                    
                    number.no = number.no + mStr;
                    number.shortAc = number.shortAc + strShort;
                }
            }
            return number;
        }


        /// <summary>
        /// Maps "L" to entity "#7" and "C" to "#1"; any other value, including "", gives a null
        /// EntityId, so the query then matches rows whose EntityId is null. Only rows with type 2
        /// are considered. It returns the first match with just its ids, or null.
        /// </summary>
        public AllMast GetAllMastById(string kindId)
        {
            string entityId = kindId == "L" ? "#7" : kindId == "C" ? "#1" : null;
            return AllMastRepository.GetAsQuery(i => i.EntityId == entityId && i.type == 2)
                .Select(AllMast => new AllMast
                {
                    AllMastId = AllMast.AllMastId,
                    NoMastId = AllMast.NoMastId
                }).FirstOrDefault();
        }

        /// <summary>
        /// Returns the account head id linked to the NoMast, or null when no AcNoSec row exists;
        /// the first row is used if there are several.
        /// </summary>
        public Membership.ViewModel.Models.AcNoSec GetAcNoSecById(string noMastId)
        {
            return AcNoSecRepository.GetAsQuery(i => i.NomastId == noMastId)
                .Select(AcNoSec => new Membership.ViewModel.Models.AcNoSec
                {
                    Acmastid = AcNoSec.Acmastid
                }).FirstOrDefault();

        }

        /// <summary>
        /// Calls the database function GetConfigValue with ten text arguments on its own
        /// connection. It reads the third column of each returned row as a decimal and keeps the
        /// value from the last row. It returns "" when no rows come back.
        /// </summary>
        public string GetValue(string CONFIGMASTID, string LOCID, string ACMASTID, string APPUSERID, string ACACTID, string ACSUPERID, string SECID, string ROLEMASTID, string DT, string SDID)
        {
            string strReturn = "";
            using (NpgsqlConnection conn = new NpgsqlConnection(Context.Database.GetConnectionString()))
            {
                conn.Open();
                using (NpgsqlCommand sqlcmd = new NpgsqlCommand(@"select * from GetConfigValue(@ConfigMastid, @LocId, @AcMastId, @AppUserID, @AcActId, @AcSuperID, @SecID, @rolemastid, @dt, @SDID)", conn))
                {
                    sqlcmd.CommandType = CommandType.Text;
                    sqlcmd.Parameters.AddWithValue("@ConfigMastid", CONFIGMASTID);
                    sqlcmd.Parameters.AddWithValue("@LocId", LOCID);
                    sqlcmd.Parameters.AddWithValue("@AcMastId", ACMASTID);
                    sqlcmd.Parameters.AddWithValue("@AppUserID", APPUSERID);
                    sqlcmd.Parameters.AddWithValue("@AcActId", ACACTID);
                    sqlcmd.Parameters.AddWithValue("@AcSuperID", ACSUPERID);
                    sqlcmd.Parameters.AddWithValue("@SecID", SECID);
                    sqlcmd.Parameters.AddWithValue("@rolemastid", ROLEMASTID);
                    sqlcmd.Parameters.AddWithValue("@dt", DT);
                    sqlcmd.Parameters.AddWithValue("@SDID", SDID);

                    using (NpgsqlDataReader dr = sqlcmd.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            // GetDecimal(2) reads the column at zero-based index 2; a non-numeric
                            // value in that column throws.
                            strReturn = dr.GetDecimal(2).ToString();
                            
                        }
                    }
                }

                conn.Close();
            }
            return strReturn;
        }

        /// <summary>
        /// Fetches the ElementAc row with the fixed id "#EAC11" and returns its id and VoAcmastID,
        /// or null if that row is absent.
        /// </summary>
        public Membership.ViewModel.Models.ElementAc getAcHead()
        {
            return ElementAcRepository.GetAsQuery(i => i.ElementAcID == "#EAC11")
                .Select(elementAc => new Membership.ViewModel.Models.ElementAc
                {
                    ElementAcID = elementAc.ElementAcID,
                    VoAcmastID = elementAc.VoAcmastID
                }).FirstOrDefault();
        }

        /// <summary>
        /// Runs the given SQL text as it stands and loads the whole result into a DataTable. The
        /// connection is closed before the table is returned wrapped in a DataReader, so callers
        /// read detached data.
        /// </summary>
        public DataReader Executereader(string sql)
        {
            DataTable table = new DataTable();
            using (NpgsqlConnection conn = new NpgsqlConnection(Context.Database.GetConnectionString()))
            {
                conn.Open();
                using (NpgsqlCommand cmd = new NpgsqlCommand(sql, conn))
                using (NpgsqlDataReader dr = cmd.ExecuteReader())
                {
                    table.Load(dr);
                }
            }
            return new DataReader(table);
        }

        /// <summary>
        /// Finds an active party (R is 0) by mobile number or by Aadhaar id; a null argument turns
        /// its test off. The first match is returned untracked, and when nothing matches a new
        /// empty PartyMast is returned instead of null.
        /// </summary>
        public Database.Core.Domain.PartyMast GetPartyMastDet(string Name, string FLNo, string RLNo, string Email, string Add1, string MobileNo1, string MobileNo2, string AdharNo, DateTime Dt, int Type)
        {
            return Context.partyMast.AsNoTracking().Where(i => i.R == 0 && (MobileNo1 != null && i.MobileNo == MobileNo1 || AdharNo != null && i.PartyExtra.AadharIdNo == AdharNo)).FirstOrDefault() ?? new Database.Core.Domain.PartyMast();
        }

        /// <summary>
        /// Reads the membership view rows for the account, untracked, and picks the one with the
        /// latest AmcEndDt. An empty PartyMast-style result is avoided here too: when nothing
        /// matches, a new empty view model is returned.
        /// </summary>
        public Membership.ViewModel.Models.MemberShipView GetMemshipView(string AcMastId)
        {
            return Context.Set<Database.Core.Domain.MemberShipView>().AsNoTracking().Where(i => i.AcMastId == AcMastId).Select(MemberShipView => new Membership.ViewModel.Models.MemberShipView
            {
                Name = MemberShipView.Name,
                AcOpenDt = MemberShipView.AcOpenDt,
                Accountk = MemberShipView.Accountk,
                AmcStartDt = MemberShipView.AmcStartDt,
                AmcEndDt = MemberShipView.AmcEndDt,
                MemHdPfix = MemberShipView.MemHdPfix,
                AcMastId = MemberShipView.AcMastId,
                AcParentId = MemberShipView.AcParentId,
                Account = MemberShipView.Account,
                TradeCode = MemberShipView.TradeCode,
            }).OrderByDescending(i => i.AmcEndDt).FirstOrDefault() ?? new Membership.ViewModel.Models.MemberShipView();
        }

        /// <summary>
        /// Treats null as empty and trims both parts before joining them. For example, " A1 " and
        /// null give "A1".
        /// </summary>
        public string ConCatIntString(string First, string Second)
        {
            return (First ?? string.Empty).Trim() + (Second ?? string.Empty).Trim();
        }


    }
}
