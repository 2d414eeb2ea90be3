// Does the host's part: creates the standard, puts a small drawing into the host stand-in's
// database and runs the standard's own rule sets over it, a line per result.
using System;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.Aec.Arch.DatabaseServices;
using Autodesk.Aec.DatabaseServices;
using Autodesk.Aec.Geometry;
using Autodesk.Aec.SpaceOffsetRulesManager;
using Autodesk.Aec.Structural.DatabaseServices;

namespace AecSpaceOffsetStandardBasic.Example
{
	class Program
	{
		/// <summary>
		/// Writes one line per result: set name, the rule's class name, the names of the types the
		/// rule registered joined with commas (a rule registered for Wall and Door shows [Wall,
		/// Door], one with none shows []), the case and its result.
		/// </summary>
		static void Print(string set, AecSpaceOffsetRule rule, string what, object result)
		{
			string types = string.Join(", ", rule.RegisteredTypes.Select(t => t.Name));
			Console.WriteLine($"{set} {rule.GetType().Name} [{types}] {what}: {result}");
		}

		/// <summary>
		/// Output comes in a fixed order: the standard's name first, then for Net, Usable and Gross
		/// in turn the opening, space, void, bounding-object and adjacency results.
		/// </summary>
		static void Main()
		{
			AecSpaceOffsetStandardBasic standard = new AecSpaceOffsetStandardBasic();
			Console.WriteLine(standard.Name);

			Database db = new Database();
			// outside is a default ObjectId with no database, so IsNull is true; it stands for no
			// adjacent space, or for an id with no object.
			ObjectId space = db.Add(new Space()), nextSpace = db.Add(new Space()), outside = new ObjectId();
			ObjectId wall = db.Add(new Wall()), door = db.Add(new Door()), opening = db.Add(new Opening());
			(string, ObjectId)[] objects = { ("Space", space), ("next Space", nextSpace), ("Wall", wall), ("Door", door), ("Opening", opening),
				("Beam", db.Add(new Member { MemberType = MemberType.Beam })), ("Column", db.Add(new Member { MemberType = MemberType.Column })),
				("Stair", db.Add(new Stair())), ("MassElement", db.Add(new MassElement())),
				("MultiViewBlockReference", db.Add(new MultiViewBlockReference())), ("id with no object", outside) };

			// Each loop below does nothing when a set holds no rules of that kind, so a set prints
			// only the kinds it was given.
			foreach (var (set, rules) in new[] { ("Net", standard.NetRules()), ("Usable", standard.UsableRules()), ("Gross", standard.GrossRules()) })
			{
				foreach (AecBoundingOpeningRule rule in rules.BoundingOpeningRules)
				{
					Print(set, rule, "Door in Wall to next Space", rule.Apply(space, nextSpace, wall, door).OpeningType);
					Print(set, rule, "Opening in Wall to next Space", rule.Apply(space, nextSpace, wall, opening).OpeningType);
					Print(set, rule, "Door in Wall to outside", rule.Apply(space, outside, wall, door).OpeningType);
				}
				// SpaceRule stays null until SetSpaceRule is called, so a set without one would
				// throw here without this check.
				if (rules.SpaceRule != null)
					Print(set, rules.SpaceRule, "Space", rules.SpaceRule.Apply(space));
				foreach (AecSpaceVoidRule rule in rules.SpaceVoidRules)
					Print(set, rule, "void Ring", rule.Apply(space, new Ring()).VoidType);
				// Every bounding-object rule is tried on every listed object, including the id
				// with no object, and the bool becomes kept or dropped.
				foreach (AecBoundingObjectRule rule in rules.BoundingObjectRules)
					foreach (var (what, id) in objects)
						Print(set, rule, what, rule.Apply(space, id) ? "kept" : "dropped");
				// Each adjacency rule is tried twice, once with a neighbouring Space and once with
				// no neighbour.
				foreach (AecBoundingAdjacencyRule rule in rules.BoundingAdjacencyRules)
				{
					Print(set, rule, "Wall to next Space", rule.Apply(space, wall, nextSpace).OffsetType);
					Print(set, rule, "Wall to outside", rule.Apply(space, wall, outside).OffsetType);
				}
			}
		}
	}
}
