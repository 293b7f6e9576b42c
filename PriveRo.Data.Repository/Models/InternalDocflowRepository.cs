/*
 * Reads and changes the internal workflow of documents through the EF Core context `_db` inherited
 * from DocflowRepository. It covers existence checks, creation, participant roles, ordered stages,
 * action steps, workflow state and lookups of workflows by participant. Stages are ordered by
 * Position: AddStages numbers new stages after the current maximum, and GetNextStage follows that
 * order. None of the methods call SaveChanges, so anything they add, edit or remove stays pending
 * in the context until it is saved. Batch methods take an array of docflow GUIDs and return one
 * result per docflow.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Linq.Dynamic.Core;
using PriveRo.Data.Models.Docflow;
using PriveRo.Data.Repository.Builders;
using PriveRo.Data.Repository.Interfaces;
using PriveRo.PlainObject;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using PriveRo.Data.Models.Enums;
using PriveRo.Data.Models.Enums.InternalDocflow;
using PriveRo.Data.Models.InternalDocflow;
using PriveRo.Data.Models.Identity;
using static System.FormattableString;

namespace PriveRo.Data.Repository.Models
{
	public class InternalDocflowRepository
		: DocflowRepository, IInternalDocflowRepository
	{
		public InternalDocflowRepository(ILogger<DocflowRepository> logger, PriveRoContext context, DocflowViewSqlBuilder sqlBuilder)
			: base (logger, context, sqlBuilder) { }

		public async Task<bool> IsExist(Guid docflowGuid)
			=> await _db.InternalDocflows.AnyAsync(d => d.DocflowGuid == docflowGuid);

		/// <summary>
		/// The new entity is only tracked as Added. IsExist queries the database, so it will not
		/// see this entity until the context is saved.
		/// </summary>
		public async Task<InternalDocflow> Create(Guid docflowGuid)
		{
			var internalDocflow = new InternalDocflow(docflowGuid);
			_db.InternalDocflows.Add(internalDocflow);
			return internalDocflow;
		}

		public void AddRole(Guid docflowGuid, Guid participantId, EdiRoleTypeOption roleType)
		{
			// The duplicate check runs against stored rows only. It stops a second copy of a saved
			// participant, role type and docflow combination, but not of one added earlier and not
			// yet saved.
			if (!_db.InternalDocflowRoles.Any(r => r.ParticipantId == participantId && r.RoleTypeId == roleType && r.DocflowGuid == docflowGuid))
			{
				InternalDocflowRole newRole = new InternalDocflowRole
				{
					RoleId = Guid.NewGuid(), //*		ID роли		
					ParticipantId = participantId, //*		ID абонента		
					RoleTypeId = roleType, //*		Тип роли		
					DocflowGuid = docflowGuid //*		ID ЭД	
				};
				_db.InternalDocflowRoles.Add(newRole);
			}
		}

		public void RemoveRole(Guid docflowGuid, Guid participantId, EdiRoleTypeOption roleType)
		{
			// The query is deferred. RemoveRange enumerates it, loads the matching rows and marks
			// them deleted. If nothing matches, nothing is removed.
			var docRoles = _db.InternalDocflowRoles
				.Where(r => r.DocflowGuid == docflowGuid && r.ParticipantId == participantId && r.RoleTypeId == roleType);
			_db.InternalDocflowRoles.RemoveRange(docRoles);
		}

		public async Task AddStages(Guid docflowGuid, List<InternalDocflowStage> stages)
		{
			// The cast to int? makes MaxAsync return null instead of throwing when the docflow has
			// no stages, and ?? 0 then starts numbering at 1. For example, with saved positions 1
			// to 3, two new stages get positions 4 and 5. The maximum counts saved stages only.
			var maxPosition = await _db.InternalDocflowStages
				.Where(d => d.DocflowId == docflowGuid)
				.Select(d => (int?)d.Position)
				.MaxAsync() ?? 0;

			// Only ParticipantId and StageTypeId are taken from each input item. The GUID,
			// docflow, creation date and position are assigned here.
			foreach (var stage in stages)
			{
				var newStage = new InternalDocflowStage
				{
					StageGuid = Guid.NewGuid(), //*		ID стадии документооборота		
					DocflowId = docflowGuid, //*		ID ЭД	
					ParticipantId = stage.ParticipantId, //*		ID абонента		
					CreationDate = DateTime.Now, //*		Дата создания		
					Position = ++maxPosition, //*		Позиция		
					StageTypeId = stage.StageTypeId //*		Тип стадии		
				};
				_db.InternalDocflowStages.Add(newStage);
			}
		}

		/// <summary>
		/// Wraps the single stage so that it gets its GUID, date and next Position from AddStages.
		/// </summary>
		public async Task AddStage(Guid docflowGuid, Guid participantId, StageTypeOption stageType)
		{
			var stage = new List<InternalDocflowStage> {new InternalDocflowStage
			{
				ParticipantId = participantId, //*		ID абонента		
				StageTypeId = stageType //*		Тип стадии		
			}};
			await AddStages(docflowGuid, stage);
		}

		/// <summary>
		/// The stage is added exactly as given, so the caller must set its StageGuid, DocflowId and
		/// Position.
		/// </summary>
		public void AddStage(InternalDocflowStage newStage)
		{
			_db.InternalDocflowStages.Add(newStage);
		}

		/// <summary>
		/// SingleAsync throws if no stage has this GUID. Besides copying the fields, the stage
		/// result and reject message are reset, so an edited stage counts as unfinished again and
		/// GetNextStage(Guid) can return it.
		/// </summary>
		public async Task EditStage(InternalDocflowStage modifiedStage)
		{
			var stage = await _db.InternalDocflowStages
				.SingleAsync(s => s.StageGuid == modifiedStage.StageGuid); //	получение стадии для редактирования
			stage.ParticipantId = modifiedStage.ParticipantId; //* Уникальный идентификатор участника	
			stage.Position = modifiedStage.Position; //*	Позиция
			stage.StageTypeId = modifiedStage.StageTypeId; //*	Тип стадии
			stage.StartDate = modifiedStage.StartDate;  //	Дата начала стадии
			stage.EndDate = modifiedStage.EndDate; //	Дата окончания стадии
			stage.StageResult = StageResultOption.NotSet; //	Результат стадии
			stage.RejectMessage = null; //	Причина не подготовки к подписанию
		}

		/// <summary>
		/// Throws if no stage has this GUID.
		/// </summary>
		public async Task DeleteStage(Guid stageGuid)
		{
			var stage = await _db.InternalDocflowStages
				.SingleAsync(s => s.StageGuid == stageGuid);
			_db.InternalDocflowStages.Remove(stage);
		}

		public async Task<bool> IsStageExist(Guid docflowGuid, params StageTypeOption[] stageTypes)
		{
			bool isStageExist = false;
			// Called with no stage types (params gives an empty array), any stage of the docflow
			// counts. Otherwise the stage type must be one of those given.
			if (stageTypes.Length == 0)
				isStageExist = await _db.InternalDocflowStages.AnyAsync(s => s.DocflowId == docflowGuid);
			else
				isStageExist = await _db.InternalDocflowStages.AnyAsync(s =>
							s.DocflowId == docflowGuid && stageTypes.Contains(s.StageTypeId));
			return isStageExist;
		}

		public async Task<List<Tuple<Guid, bool>>> IsStageExist(Guid[] docflowGuids)
			=> await IsStageExist(d => docflowGuids.Contains(d.DocflowGuid));

		/// <summary>
		/// The GroupJoin counts stages per docflow in the database, and the count is turned into a
		/// bool in memory. Docflows with no stages are returned with false. GUIDs that have no
		/// Docflow row do not appear at all.
		/// </summary>
		private async Task<List<Tuple<Guid, bool>>> IsStageExist(Expression<Func<PriveRo.Data.Models.Docflow.Docflow, bool>> predicate)
			=> (await _db.Docflows
					.Where(predicate)
					.GroupJoin(
						_db.InternalDocflowStages,
						d => d.DocflowGuid,
						s => s.DocflowId,
						(d, s) => new { d.DocflowGuid, StageCount = s.Count() })
					.ToListAsync())
				.Select(r => new Tuple<Guid, bool>(r.DocflowGuid, r.StageCount > 0))
				.ToList();

		/// <summary>
		/// Returns the lowest-Position stage whose result is still NotSet, or null once every stage
		/// has a result.
		/// </summary>
		public async Task<InternalDocflowStage> GetNextStage(Guid docflowGuid)
		{
			var nextStage = await _db.InternalDocflowStages
				.Where(s => s.DocflowId == docflowGuid && s.StageResult == StageResultOption.NotSet)
				.OrderBy(s => s.Position)
				.FirstOrDefaultAsync();
			return nextStage;
		}

		public async Task<InternalDocflowStage> GetNextStage(Guid docflowGuid, int currentPosition)
		{
			// Looks only at Position + 1, so with positions 1 and 3, calling from 1 returns null.
			// SingleOrDefaultAsync throws if two stages share that position.
			var nextPosition = ++currentPosition;
			var nextStage = await _db.InternalDocflowStages
				.Where(s => s.DocflowId == docflowGuid && s.Position == nextPosition)
				.SingleOrDefaultAsync();
			return nextStage;
		}

		/// <summary>
		/// Records one action by a participant on the docflow, stamped with local time.
		/// </summary>
		public void AddStep(Guid docflowGuid, Guid participantId, ActionTypeOption actionType)
		{
			InternalDocflowStep step = new InternalDocflowStep
			{
				StepId = Guid.NewGuid(),
				CreationDate = DateTime.Now,
				DocflowGuid = docflowGuid,
				ParticipantId = participantId,
				ActionTypeId = actionType
			};
			_db.InternalDocflowSteps.Add(step);
		}

		/// <summary>
		/// Throws unless exactly one stage matches the docflow, participant and stage type.
		/// </summary>
		public async Task<InternalDocflowStage> GetStage(Guid docflowGuid, Guid participantId, StageTypeOption stageType)
		{
			var stage = await _db.InternalDocflowStages
				.SingleAsync(s => s.DocflowId == docflowGuid && s.ParticipantId == participantId && s.StageTypeId == stageType);
			return stage;
		}

		/// <summary>
		/// Throws if the docflow has no internal workflow row.
		/// </summary>
		public async Task SetState(Guid docflowGuid, StateOption state)
		{
			var internalDocflow = await _db.InternalDocflows.SingleAsync(d => d.DocflowGuid == docflowGuid);
			internalDocflow.StateId = state;
		}

		public async Task<List<InternalDocflowStage>> GetStages(Guid docflowGuid)
		{
			var stages = await _db.InternalDocflowStages
				.Where(s => s.DocflowId == docflowGuid)
				.OrderBy(s => s.Position)
				.ToListAsync();
			return stages;
		}

		public async Task<List<DocflowDetail<InternalDocflowStage>>> GetStages(Guid[] docflowGuids)
		=> await GetStages(d => docflowGuids.Contains(d.DocflowGuid));

		/// <summary>
		/// This uses an inner join, so docflows without stages are left out, unlike in
		/// IsStageExist. The rows are sorted by Position before the in-memory GroupBy, which keeps
		/// that order, so each DocflowDetail lists its stages in position order.
		/// </summary>
		private async Task<List<DocflowDetail<InternalDocflowStage>>> GetStages(Expression<Func<PriveRo.Data.Models.Docflow.Docflow, bool>> predicate)
		{
			var stages = await _db.Docflows
				.Where(predicate)
				.Join(_db.InternalDocflowStages,
					d => d.DocflowGuid,
					s => s.DocflowId,
					(d, s) => new { d, s })
				.OrderBy(h => h.s.Position)
				.Select(h => h.s)
				.ToListAsync();
			return stages
				.GroupBy(
					i => i.DocflowId,
					i => i,
					(k, e) => new DocflowDetail<InternalDocflowStage>(k, e))
				.ToList();
		}

		public async Task<bool> IsStagesExist(Guid docflowGuid) => await _db.InternalDocflowStages
			.AnyAsync(s => s.DocflowId == docflowGuid);

		/// <summary>
		/// Distinct collapses repeated role rows of the same participant and role type into one
		/// participant.
		/// </summary>
		public async Task<List<Participant>> GetParticipantsWithRole(Guid docflowGuid, EdiRoleTypeOption roleType)
		{
			var participants = await _db.Participants
				.Join(_db.InternalDocflowRoles,
					p => p.ParticipantGuid,
					ir => ir.ParticipantId,
					(p, ir) => new { p, ir })
				.Where(h => h.ir.DocflowGuid == docflowGuid && h.ir.RoleTypeId == roleType)
				.Select(h => h.p)
				.Distinct()
				.ToListAsync();
			return participants;
		}

		public async Task<List<Participant>> GetParticipantsWithoutRole(Guid docflowGuid, EdiRoleTypeOption roleType)
		{
			// Returns participants who hold some role in this docflow but none of the given type.
			// Participants with no role in the docflow are not included. The join yields one row
			// per role, hence Distinct.
			var participants = await _db.Participants
				.Join(_db.InternalDocflowRoles,
					p => p.ParticipantGuid,
					ir => ir.ParticipantId,
					(p, ir) => new { p, ir })
				.Where(h => h.ir.DocflowGuid == docflowGuid && !_db.InternalDocflowRoles.Any(r => r.DocflowGuid == docflowGuid && r.ParticipantId == h.p.ParticipantGuid && r.RoleTypeId == roleType))
				.Select(h => h.p)
				.Distinct()
				.ToListAsync();
			return participants;
		}

		public async Task<List<Guid>> Get(Guid abonentGuid, WatcherScopeOption watcherScope)
		{
			// Any scope other than Archive, Denied or Responsible throws ArgumentException.
			switch (watcherScope)
			{
				case WatcherScopeOption.Archive:
					return await GetByArchive(abonentGuid);
				case WatcherScopeOption.Denied:
					return await GetByDenied(abonentGuid);
				case WatcherScopeOption.Responsible:
					return await GetByResponsible(abonentGuid);
				default: throw new ArgumentException($"Неизвестный вид журнала контроля {watcherScope}.");
			}
		}

		/// <summary>
		/// Counts any stage of the participant, whatever its result. Each docflow GUID appears
		/// once.
		/// </summary>
		public async Task<List<Guid>> GetByResponsible(Guid participantGuid)
		 => await _db.InternalDocflowStages
				.Where(s => s.ParticipantId == participantGuid)
				.Select(s => s.DocflowId)
				.Distinct()
				.ToListAsync();

		/// <summary>
		/// Получить архивные документообороты, в этапах которых участвует участник
		/// </summary>
		/// <param name="participantGuid">Идентификатор участника</param>
		/// <returns>Документооборооты</returns>
		private async Task<List<Guid>> GetByArchive(Guid participantGuid)
		 => await _db.InternalDocflowStages
				.Where(s => s.ParticipantId == participantGuid && s.InternalDocflow.Docflow.IsArchived)
				.Select(s => s.DocflowId)
				.Distinct()
				.ToListAsync();

		/// <summary>
		/// Получить документообороты, в которых участник отказал на своем этапе
		/// </summary>
		/// <param name="participantGuid">Идентификатор участника</param>
		/// <returns>Документооборооты</returns>
		private async Task<List<Guid>> GetByDenied(Guid participantGuid)
		 => await _db.InternalDocflowStages
				.Where(s => s.ParticipantId == participantGuid && s.StageResult == StageResultOption.Negative)
				.Select(s => s.DocflowId)
				.Distinct()
				.ToListAsync();

		/// <summary>
		/// An empty participant list removes nothing. Matching stages are loaded first and then
		/// marked deleted.
		/// </summary>
		public async Task RemoveStages(Guid docflowGuid, IEnumerable<Guid> participantGuids)
		{
			var stages = await _db.InternalDocflowStages
				.Where(s => s.DocflowId == docflowGuid && participantGuids.Contains(s.ParticipantId))
				.ToListAsync();
			_db.InternalDocflowStages.RemoveRange(stages);
		}

		/// <summary>
		/// A participant counts as blocked when DateOff is set. Stages are returned unordered.
		/// </summary>
		public async Task<List<InternalDocflowStage>> GetStagesWithBlockedParticipants(Guid docflowGuid)
		{
			var stages = await _db.InternalDocflowStages
				.Join(_db.Participants,
					s => s.ParticipantId,
					p => p.ParticipantGuid,
					(s, p) => new { s, p })
				.Where(h => h.s.DocflowId == docflowGuid && h.p.DateOff != null)
				.Select(h => h.s)
				.ToListAsync();
			return stages;
		}

		public async Task<List<InternalDocflowRole>> GetInternalDocflowRoles(Guid docflowGuid)
		 => await _db.InternalDocflowRoles
					.Where(r => r.DocflowGuid == docflowGuid)
					.ToListAsync();
	}
}
