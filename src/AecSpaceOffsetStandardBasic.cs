/*
 * Defines a basic space offset standard: a subclass of AecSpaceOffsetStandard that takes its
 * display name from localized resources and, in InitRules, fills its net, usable and gross rule
 * sets with the rule classes below. Each rule overrides Apply and returns a result object that
 * says how to treat an opening, a void ring, a bounding object or an adjacency. Net rules remove
 * doors and openings, the usable rule gives no result, and gross rules remove voids, skip some
 * bounding types and beams, and choose a finish or center offset. Rules that read objects open
 * them in a short read-only transaction that is committed on every return path.
 */
using System;
using System.Text;
using System.Globalization;
using System.Resources;
using System.Reflection;
using Autodesk.AutoCAD;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.Aec;
using Autodesk.Aec.Arch.DatabaseServices;
using Autodesk.Aec.Structural.DatabaseServices;
using Autodesk.Aec.Geometry;
using Autodesk.Aec.DatabaseServices;
using Autodesk.Aec.SpaceOffsetRulesManager;

namespace AecSpaceOffsetStandardBasic
{
    public class AecSpaceOffsetStandardBasic : AecSpaceOffsetStandard
    {
		//AecStandardBasic resource manager
		private ResourceManager resourceManager;
		/// <summary>
		/// Built from the product's LCID so that resource lookups follow the product's language
		/// instead of the thread culture.
		/// </summary>
		private CultureInfo cultureInfo;

        #region AecStandard Members

        ///<summary>
        ///Default Constructor
        ///</summary>
        public AecSpaceOffsetStandardBasic()
        {
			cultureInfo = new CultureInfo(Autodesk.AutoCAD.Runtime.SystemObjects.DynamicLinker.ProductLcid,true);
			resourceManager = new ResourceManager("AecSpaceOffsetStandardBasic.AecSpaceOffsetStandardBasicProperties", Assembly.GetExecutingAssembly());

			// The name comes from the "Name" entry of the embedded resource set, looked up in the
			// product culture.
			SetName(resourceManager.GetString("Name", cultureInfo));
        }

       #endregion

		/// <summary>
		/// Net and gross rule sets are filled with Append calls, while the usable set is given one
		/// rule through SetSpaceRule; the two gross void rules are added in this order.
		/// </summary>
		protected override void InitRules()
		{
			//NET Rules
            NetRules().AppendBoundingOpeningRule(new BoundingOpeningRuleNet());

			//USABLE Rules
			UsableRules().SetSpaceRule(new NullSpace());
			
			//GROSS Rules
			GrossRules().AppendSpaceVoidRule(new RemoveSpaceVoidsAcadRule());
			GrossRules().AppendSpaceVoidRule(new RemoveSpaceVoidsFreestandingWallRule());
			GrossRules().AppendBoundingObjectRule(new BoundingObjectRuleGross());
			GrossRules().AppendBoundingAdjacencyRule(new BoundingAdjacencyRuleGross());
		}
   }

	public class BoundingObjectRuleGross : AecBoundingObjectRule
	{
		public BoundingObjectRuleGross()
		{
			// Registers kAllTypes, so Apply is asked about bounding objects without a narrower
			// type filter, and the type checks happen inside Apply.
			RegisterType(typeof(kAllTypes));
		}

		public override bool Apply(ObjectId idSpace, ObjectId idObject)
		{
			// Let's figure out what the bounding object is
			Type objtype = AecSpaceOffsetStandard.GetType(idObject);

			// Skip ObjectIds without Database-resident objects        
			if (objtype == null)
				return false;
			
			//We don't want these guys, because they are treated differently in the UI
			//panels and object modifiers
			if (objtype.Equals(typeof(MassElement))
				|| objtype.Equals(typeof(MultiViewBlockReference))
				|| objtype.Equals(typeof(Stair)))
				return false;
			
			//Don't consider beams as bounding objects within the structural space boundaries
			if (objtype.Equals(typeof(Member)))
			{
				// The member is opened read-only only to read its MemberType, and the transaction
				// is committed on both the beam and non-beam paths.
				using (Transaction trans = idObject.Database.TransactionManager.StartTransaction())
				{
					Member member = trans.GetObject(idObject, OpenMode.ForRead) as Member;
					if ((member != null) && (member.MemberType == MemberType.Beam))
					{
						trans.Commit();
						return false;
					}
					trans.Commit();
				}
			}

			// Any object not excluded above, including columns and other non-beam members, counts
			// as bounding for the gross area.
			return true;
		}
	}

	public class NullSpace : AecSpaceRule
	{
		public NullSpace()
		{

		}

		public override AecSpaceRuleResult Apply(ObjectId idSpace)
		{
			// The usable area gets no rule result for any space.
			return AecSpaceRuleResult.kNoRuleResult;
		}
	}

	public class RemoveSpaceVoidsAcadRule : AecSpaceVoidRule
	{
		public RemoveSpaceVoidsAcadRule()
		{

		}

		public override AecSpaceOffsetVoidInfo Apply(ObjectId idSpace, Ring ring)
		{
			// Takes no type filter and marks every void ring it is given for removal from the
			// gross area.
			return new AecSpaceOffsetVoidInfo(AecSpaceOffsetVoidType.kOpeningRemoveGross);
		}
	}

	public class RemoveSpaceVoidsFreestandingWallRule : AecSpaceVoidRule
	{
		public RemoveSpaceVoidsFreestandingWallRule()
		{
			// Limited to walls; for them, any void ring is marked as a freestanding feature
			// removed from the gross area.
			RegisterType(typeof(Autodesk.Aec.Arch.DatabaseServices.Wall));
		}

		public override AecSpaceOffsetVoidInfo Apply(ObjectId idSpace, Ring ring)
		{
			return new AecSpaceOffsetVoidInfo(AecSpaceOffsetVoidType.kFreestandingFeatureRemoveGross);
		}
	}

    public class BoundingOpeningRuleNet : AecBoundingOpeningRule
    {
        public BoundingOpeningRuleNet()
        {
            RegisterType(typeof(Autodesk.Aec.Arch.DatabaseServices.Door));
            RegisterType(typeof(Autodesk.Aec.Arch.DatabaseServices.Opening));
        }

        public override AecSpaceOffsetOpeningInfo Apply(ObjectId idSpace, ObjectId idAdjSpace, ObjectId idObject, ObjectId idOpening)
        {
			// A null adjacent space means the opening lies on the outside edge of the space, so no
			// objects need to be opened.
			if (idAdjSpace.IsNull)
			{
				//Always remove openings bounding the outside of a space
				return new AecSpaceOffsetOpeningInfo(AecSpaceOffsetOpeningType.kRemoveExterior);
			}

			//If host wall, remove openings
            Database db = idObject.Database;
            using (Transaction trans = db.TransactionManager.StartTransaction())
            {
                Wall wall = trans.GetObject(idObject, OpenMode.ForRead) as Wall;
                if (wall != null)
                {
					//Remove door
                    Door door = trans.GetObject(idOpening, OpenMode.ForRead) as Door;
                    if (door != null)
                    {
                        trans.Commit();
                        return new AecSpaceOffsetOpeningInfo(AecSpaceOffsetOpeningType.kRemoveInterior);
                    }

					//Remove opening
                    Opening opening = trans.GetObject(idOpening, OpenMode.ForRead) as Opening;
                    if (opening != null)
                    {
                        trans.Commit();
                        return new AecSpaceOffsetOpeningInfo(AecSpaceOffsetOpeningType.kRemove);
                    }
                }

                trans.Commit();
            }

            // Reached when the bounding object is not a wall, or when the opening is neither a
            // Door nor an Opening.
            return new AecSpaceOffsetOpeningInfo(AecSpaceOffsetOpeningType.kUnknown);
        }
    }

	public class BoundingAdjacencyRuleGross : AecBoundingAdjacencyRule
	{
		public BoundingAdjacencyRuleGross()
		{
			
		}

		public override AecSpaceOffsetInfo Apply(ObjectId idSpace, ObjectId idObject, ObjectId idAdjSpace)
		{
			// An edge with no neighbouring space is offset to the finish face; an edge shared with
			// another space is offset to the center line.
			if (idAdjSpace.IsNull)
			{
				return new AecSpaceOffsetInfo(AecSpaceOffsetType.kFinish);
			}

			return new AecSpaceOffsetInfo(AecSpaceOffsetType.kCenter);
		}
	}
}
