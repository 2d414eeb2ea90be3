using System.Globalization;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.Aec.Arch.DatabaseServices;
using Autodesk.Aec.DatabaseServices;
using Autodesk.Aec.Geometry;
using Autodesk.Aec.SpaceOffsetRulesManager;
using Autodesk.Aec.Structural.DatabaseServices;
using Xunit;

namespace AecSpaceOffsetStandardBasic.Tests
{
	// Each test takes the rules as the host does, from the standard's own rule sets.
	public class RuleTests
	{
		readonly AecSpaceOffsetStandardBasic standard = new();
		readonly Database db = new();

		[Fact]
		public void NameComesFromResourcesFallingBackToNeutral()
		{
			CultureInfo culture = CultureInfo.CurrentUICulture;
			try
			{
				// A new standard is built inside the try because the field's standard was already
				// created under the original culture.
				CultureInfo.CurrentUICulture = new CultureInfo("de-DE");
				Assert.Equal("Basic", new AecSpaceOffsetStandardBasic().Name);
			}
			finally { CultureInfo.CurrentUICulture = culture; }
			// This checks the field's standard, which was built under the original culture.
			Assert.Equal("Basic", standard.Name);
		}

		[Fact]
		public void NetOpeningRuleClassifiesOpenings()
		{
			AecBoundingOpeningRule rule = Assert.Single(standard.NetRules().BoundingOpeningRules);
			ObjectId space = db.Add(new Space()), adjSpace = db.Add(new Space()), wall = db.Add(new Wall()), door = db.Add(new Door()), stair = db.Add(new Stair());
			// A default ObjectId has no database, so it stands for no adjacent space here, and the
			// door is expected to be kRemoveExterior.
			Assert.Equal(AecSpaceOffsetOpeningType.kRemoveExterior, rule.Apply(space, new ObjectId(), wall, door).OpeningType);
			Assert.Equal(AecSpaceOffsetOpeningType.kRemoveInterior, rule.Apply(space, adjSpace, wall, door).OpeningType);
			Assert.Equal(AecSpaceOffsetOpeningType.kRemove, rule.Apply(space, adjSpace, wall, db.Add(new Opening())).OpeningType);
			// A stair in the opening position, or in the bounding-object position with a door, is
			// expected to give kUnknown.
			Assert.Equal(AecSpaceOffsetOpeningType.kUnknown, rule.Apply(space, adjSpace, wall, stair).OpeningType);
			Assert.Equal(AecSpaceOffsetOpeningType.kUnknown, rule.Apply(space, adjSpace, stair, door).OpeningType);
		}

		[Fact]
		public void UsableSpaceRuleHasNoEffect()
		{
			Assert.Equal(AecSpaceRuleResult.kNoRuleResult, standard.UsableRules().SpaceRule.Apply(db.Add(new Space())));
		}

		[Fact]
		public void GrossVoidRulesRemoveVoids()
		{
			var rules = standard.GrossRules().SpaceVoidRules;
			ObjectId space = db.Add(new Space());
			// Order matters: index 0 is expected to be the opening void rule and index 1 the
			// freestanding-feature rule, which is the only one expected to register Wall.
			Assert.Equal(2, rules.Count);
			Assert.Equal(AecSpaceOffsetVoidType.kOpeningRemoveGross, rules[0].Apply(space, new Ring()).VoidType);
			Assert.Equal(AecSpaceOffsetVoidType.kFreestandingFeatureRemoveGross, rules[1].Apply(space, new Ring()).VoidType);
			Assert.Equal(typeof(Wall), Assert.Single(rules[1].RegisteredTypes));
		}

		[Fact]
		public void GrossBoundingObjectRuleKeepsOrDropsObjects()
		{
			AecBoundingObjectRule rule = Assert.Single(standard.GrossRules().BoundingObjectRules);
			ObjectId space = db.Add(new Space());
			Assert.True(rule.Apply(space, db.Add(new Wall())));
			Assert.True(rule.Apply(space, db.Add(new Member { MemberType = MemberType.Column })));
			// Beam and Column share the Member class, so only their MemberType separates the kept
			// case from the dropped one.
			foreach (DBObject dropped in new DBObject[] { new Member { MemberType = MemberType.Beam }, new Stair(), new MassElement(), new MultiViewBlockReference() })
				Assert.False(rule.Apply(space, db.Add(dropped)));
			// A default id has no object, and the stub's GetType gives null for it; such an id is
			// expected to be dropped.
			Assert.False(rule.Apply(space, new ObjectId()));
		}

		[Fact]
		public void GrossAdjacencyRuleMeasuresToFinishOrCenter()
		{
			AecBoundingAdjacencyRule rule = Assert.Single(standard.GrossRules().BoundingAdjacencyRules);
			ObjectId space = db.Add(new Space()), wall = db.Add(new Wall());
			// With no adjacent space (a default id) the offset is expected to be kFinish, and with
			// a Space on the other side it is expected to be kCenter.
			Assert.Equal(AecSpaceOffsetType.kFinish, rule.Apply(space, wall, new ObjectId()).OffsetType);
			Assert.Equal(AecSpaceOffsetType.kCenter, rule.Apply(space, wall, db.Add(new Space())).OffsetType);
		}
	}
}
