// Stand-in for the CAD host's API, which can't be had here: only the members that the plug-in,
// the example and the tests call. A drawing database holds objects by id, and a standard holds
// the rule sets that its InitRules fills, for the host to run.
using System;
using System.Collections.Generic;
using System.Globalization;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.Aec.Geometry;

namespace Autodesk.AutoCAD.Runtime
{
	public static class SystemObjects
	{
		public static DynamicLinker DynamicLinker { get; } = new();
	}

	public class DynamicLinker
	{
		// The product's locale is the locale of the run.
		public int ProductLcid => CultureInfo.CurrentUICulture.LCID;
	}
}

namespace Autodesk.AutoCAD.DatabaseServices
{
	/// <summary>
	/// OpenMode holds only ForRead here, while AutoCAD's also has ForWrite and ForNotify.
	/// </summary>
	public enum OpenMode { ForRead }

	public class DBObject { }

	public record struct ObjectId(Database Database, int Index)
	{
		public bool IsNull => Database == null;
	}

	public class Database
	{
		internal readonly List<DBObject> Objects = new();
		public TransactionManager TransactionManager { get; } = new();

		public ObjectId Add(DBObject obj)
		{
			Objects.Add(obj);
			return new ObjectId(this, Objects.Count - 1);
		}
	}

	public class TransactionManager
	{
		public Transaction StartTransaction() => new();
	}

	public class Transaction : IDisposable
	{
		/// <summary>
		/// The open mode is ignored in this stub; AutoCAD opens the object read-only or writable
		/// according to it.
		/// </summary>
		public DBObject GetObject(ObjectId id, OpenMode mode) => id.Database.Objects[id.Index];
		/// <summary>
		/// Commit does nothing in this stub, whereas AutoCAD's Transaction.Commit writes the
		/// transaction's changes to the database.
		/// </summary>
		public void Commit() { }
		/// <summary>
		/// Dispose does nothing here, whereas in AutoCAD disposing a transaction that was not
		/// committed aborts it.
		/// </summary>
		public void Dispose() { }
	}
}

namespace Autodesk.Aec.Arch.DatabaseServices
{
	public class Space : DBObject { }
	public class Wall : DBObject { }
	public class Door : DBObject { }
	public class Opening : DBObject { }
	public class Stair : DBObject { }
	public class MassElement : DBObject { }
}

namespace Autodesk.Aec.DatabaseServices
{
	public class MultiViewBlockReference : DBObject { }
}

namespace Autodesk.Aec.Structural.DatabaseServices
{
	public enum MemberType { Beam, Column }

	public class Member : DBObject
	{
		public MemberType MemberType { get; set; }
	}
}

namespace Autodesk.Aec.Geometry
{
	public class Ring { }
}

namespace Autodesk.Aec.SpaceOffsetRulesManager
{
	public abstract class AecSpaceOffsetStandard
	{
		private readonly AecSpaceOffsetRules net = new(), usable = new(), gross = new();

		// The host fills the rule sets when it creates the standard.
		protected AecSpaceOffsetStandard() { InitRules(); }

		public string Name { get; private set; }
		protected void SetName(string name) => Name = name;
		protected abstract void InitRules();
		public AecSpaceOffsetRules NetRules() => net;
		public AecSpaceOffsetRules UsableRules() => usable;
		public AecSpaceOffsetRules GrossRules() => gross;

		public static Type GetType(ObjectId id) => id.IsNull ? null : id.Database.Objects[id.Index].GetType();
	}

	public class AecSpaceOffsetRules
	{
		public List<AecBoundingOpeningRule> BoundingOpeningRules { get; } = new();
		public AecSpaceRule SpaceRule { get; private set; }
		public List<AecSpaceVoidRule> SpaceVoidRules { get; } = new();
		public List<AecBoundingObjectRule> BoundingObjectRules { get; } = new();
		public List<AecBoundingAdjacencyRule> BoundingAdjacencyRules { get; } = new();

		public void AppendBoundingOpeningRule(AecBoundingOpeningRule rule) => BoundingOpeningRules.Add(rule);
		public void SetSpaceRule(AecSpaceRule rule) => SpaceRule = rule;
		public void AppendSpaceVoidRule(AecSpaceVoidRule rule) => SpaceVoidRules.Add(rule);
		public void AppendBoundingObjectRule(AecBoundingObjectRule rule) => BoundingObjectRules.Add(rule);
		public void AppendBoundingAdjacencyRule(AecBoundingAdjacencyRule rule) => BoundingAdjacencyRules.Add(rule);
	}

	// Registered by a rule that takes every type of object.
	public class kAllTypes { }

	public abstract class AecSpaceOffsetRule
	{
		public List<Type> RegisteredTypes { get; } = new();
		protected void RegisterType(Type type) => RegisteredTypes.Add(type);
	}

	public abstract class AecBoundingOpeningRule : AecSpaceOffsetRule
	{
		public abstract AecSpaceOffsetOpeningInfo Apply(ObjectId idSpace, ObjectId idAdjSpace, ObjectId idObject, ObjectId idOpening);
	}

	public abstract class AecSpaceRule : AecSpaceOffsetRule
	{
		public abstract AecSpaceRuleResult Apply(ObjectId idSpace);
	}

	public abstract class AecSpaceVoidRule : AecSpaceOffsetRule
	{
		public abstract AecSpaceOffsetVoidInfo Apply(ObjectId idSpace, Ring ring);
	}

	public abstract class AecBoundingObjectRule : AecSpaceOffsetRule
	{
		public abstract bool Apply(ObjectId idSpace, ObjectId idObject);
	}

	public abstract class AecBoundingAdjacencyRule : AecSpaceOffsetRule
	{
		public abstract AecSpaceOffsetInfo Apply(ObjectId idSpace, ObjectId idObject, ObjectId idAdjSpace);
	}

	public enum AecSpaceRuleResult { kNoRuleResult }
	public enum AecSpaceOffsetOpeningType { kRemoveExterior, kRemoveInterior, kRemove, kUnknown }
	public enum AecSpaceOffsetVoidType { kOpeningRemoveGross, kFreestandingFeatureRemoveGross }
	public enum AecSpaceOffsetType { kFinish, kCenter }

	public record AecSpaceOffsetOpeningInfo(AecSpaceOffsetOpeningType OpeningType);

	public record AecSpaceOffsetVoidInfo(AecSpaceOffsetVoidType VoidType);

	public record AecSpaceOffsetInfo(AecSpaceOffsetType OffsetType);
}
