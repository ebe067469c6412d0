/*
 * Tries rewrite branches on the pins array in place and recurses through TryMatchNext, so one
 * search runs depth-first along the step list. Two outer tests on a pin value each guard five
 * branches: two that write three slots, and three that write two slots and also change moveCount.
 * A branch whose guard holds writes its slots, then calls TryMatchNext with an advanced stepIndex.
 * When that call returns true the method returns at once and keeps the writes; otherwise it writes
 * slots again (and subtracts from moveCount) before the next branch is tried. All indices,
 * compared values, written values and increments are read through EmbeddedDataReader.
 */
using System.Collections.Generic;
using PointCommon;
using Localization;
namespace Lookups
{
    /// <summary>
    /// Subclass of PinMatchStep whose TryMatch is the only member; it keeps no fields, so all state
    /// travels in the arguments.
    /// </summary>
    internal class PinSwapMatcher : PinMatchStep
    {
	/// <summary>
	/// The pins array and moveCount are shared with deeper calls, so later steps see this step's
	/// writes; an index read from embedded data that falls outside pins throws
	/// IndexOutOfRangeException.
	/// </summary>
	internal override bool TryMatch
	(	PointCommon.PinType[] pins
	,	System.Collections.Generic.List<PinMatchStep> steps
	,	int stepIndex
	,	ref int moveCount
	)
	{	
		// First outer guard: the five branches inside run only when this pin comparison holds, and
		// the second guard below is tested afterwards whatever this one's outcome, unless a branch
		// has already returned.
		if	(EmbeddedDataReader.ReadInt32(4421)==(int)pins[EmbeddedDataReader.ReadInt32(4425)])
		{
		// Three-slot branch: both comparisons must hold before any slot is written, and C#'s &&
		// skips the second read when the first fails.
		if	(EmbeddedDataReader.ReadInt32(4429)==(int)pins[EmbeddedDataReader.ReadInt32(4433)]&&EmbeddedDataReader.ReadInt32(4437)==(int)pins[EmbeddedDataReader.ReadInt32(4441)])
		{	
			// These writes are made before recursing so that the following steps match against the
			// changed array.
			pins[EmbeddedDataReader.ReadInt32(4445)]=(PointCommon.PinType)EmbeddedDataReader.ReadInt32(4449);
		     pins[EmbeddedDataReader.ReadInt32(4453)]=(PointCommon.PinType)EmbeddedDataReader.ReadInt32(4457);
	        pins[EmbeddedDataReader.ReadInt32(4461)]=(PointCommon.PinType)EmbeddedDataReader.ReadInt32(4465);
				// A true result from the rest of the chain ends the search here and keeps every
				// write made on the way down.
				if	(TryMatchNext
(	pins
, steps
, stepIndex+EmbeddedDataReader.ReadInt32(4469)
, ref	moveCount
)) return	EmbeddedDataReader.ReadInt32(4473)!=0;
		     // Reached only when the deeper call returned false; a further three writes happen
		     // before the next branch tests its guard.
		     pins[EmbeddedDataReader.ReadInt32(4477)]=(PointCommon.PinType)EmbeddedDataReader.ReadInt32(4481);
		     pins[EmbeddedDataReader.ReadInt32(4485)]=(PointCommon.PinType)EmbeddedDataReader.ReadInt32(4489);
		     pins[EmbeddedDataReader.ReadInt32(4493)]=(PointCommon.PinType)EmbeddedDataReader.ReadInt32(4497);
		}			
		// Second three-slot branch, tested even after the first one ran and was rewritten, so both
		// may be tried for the same input.
		if	(EmbeddedDataReader.ReadInt32(4501)==(int)pins[EmbeddedDataReader.ReadInt32(4505)]&&EmbeddedDataReader.ReadInt32(4509)==(int)pins[EmbeddedDataReader.ReadInt32(4513)])
		{	
			pins[EmbeddedDataReader.ReadInt32(4517)]=(PointCommon.PinType)EmbeddedDataReader.ReadInt32(4521);
		     pins[EmbeddedDataReader.ReadInt32(4525)]=(PointCommon.PinType)EmbeddedDataReader.ReadInt32(4529);
	        pins[EmbeddedDataReader.ReadInt32(4533)]=(PointCommon.PinType)EmbeddedDataReader.ReadInt32(4537);
				if	(TryMatchNext
(	pins
, steps
, stepIndex+EmbeddedDataReader.ReadInt32(4541)
, ref	moveCount
)) return	EmbeddedDataReader.ReadInt32(4545)!=0;
		     pins[EmbeddedDataReader.ReadInt32(4549)]=(PointCommon.PinType)EmbeddedDataReader.ReadInt32(4553);
		     pins[EmbeddedDataReader.ReadInt32(4557)]=(PointCommon.PinType)EmbeddedDataReader.ReadInt32(4561);
		     pins[EmbeddedDataReader.ReadInt32(4565)]=(PointCommon.PinType)EmbeddedDataReader.ReadInt32(4569);
		}			
		// Two-slot branches also charge moveCount; since it is passed by ref, the change is
		// visible to every deeper step and to the caller.
		if	(EmbeddedDataReader.ReadInt32(4573)==(int)pins[EmbeddedDataReader.ReadInt32(4577)])
		{	
			pins[EmbeddedDataReader.ReadInt32(4581)]=(PointCommon.PinType)EmbeddedDataReader.ReadInt32(4585);
		     pins[EmbeddedDataReader.ReadInt32(4589)]=(PointCommon.PinType)EmbeddedDataReader.ReadInt32(4593);
				// The increment happens before the recursive call so deeper steps and the final
				// count include this branch.
				moveCount=moveCount+EmbeddedDataReader.ReadInt32(4597);
				if	(TryMatchNext
(	pins
, steps
, stepIndex+EmbeddedDataReader.ReadInt32(4601)
, ref	moveCount
)) return	EmbeddedDataReader.ReadInt32(4605)!=0;
				// The subtraction runs only on the false path, so on a true return the caller
				// keeps the increased count.
				moveCount=moveCount-EmbeddedDataReader.ReadInt32(4609);
		     pins[EmbeddedDataReader.ReadInt32(4613)]=(PointCommon.PinType)EmbeddedDataReader.ReadInt32(4617);
		     pins[EmbeddedDataReader.ReadInt32(4621)]=(PointCommon.PinType)EmbeddedDataReader.ReadInt32(4625);
		}			
		if	(EmbeddedDataReader.ReadInt32(4629)==(int)pins[EmbeddedDataReader.ReadInt32(4633)])
		{	
			pins[EmbeddedDataReader.ReadInt32(4637)]=(PointCommon.PinType)EmbeddedDataReader.ReadInt32(4641);
		     pins[EmbeddedDataReader.ReadInt32(4645)]=(PointCommon.PinType)EmbeddedDataReader.ReadInt32(4649);
				moveCount=moveCount+EmbeddedDataReader.ReadInt32(4653);
				if	(TryMatchNext
(	pins
, steps
, stepIndex+EmbeddedDataReader.ReadInt32(4657)
, ref	moveCount
)) return	EmbeddedDataReader.ReadInt32(4661)!=0;
				moveCount=moveCount-EmbeddedDataReader.ReadInt32(4665);
		     pins[EmbeddedDataReader.ReadInt32(4669)]=(PointCommon.PinType)EmbeddedDataReader.ReadInt32(4673);
		     pins[EmbeddedDataReader.ReadInt32(4677)]=(PointCommon.PinType)EmbeddedDataReader.ReadInt32(4681);
		}			
		// Last branch of the first group; falling out of it moves on to the second outer guard.
		if	(EmbeddedDataReader.ReadInt32(4685)==(int)pins[EmbeddedDataReader.ReadInt32(4689)])
		{	
			pins[EmbeddedDataReader.ReadInt32(4693)]=(PointCommon.PinType)EmbeddedDataReader.ReadInt32(4697);
		     pins[EmbeddedDataReader.ReadInt32(4701)]=(PointCommon.PinType)EmbeddedDataReader.ReadInt32(4705);
				moveCount=moveCount+EmbeddedDataReader.ReadInt32(4709);
				if	(TryMatchNext
(	pins
, steps
, stepIndex+EmbeddedDataReader.ReadInt32(4713)
, ref	moveCount
)) return	EmbeddedDataReader.ReadInt32(4717)!=0;
				moveCount=moveCount-EmbeddedDataReader.ReadInt32(4721);
		     pins[EmbeddedDataReader.ReadInt32(4725)]=(PointCommon.PinType)EmbeddedDataReader.ReadInt32(4729);
		     pins[EmbeddedDataReader.ReadInt32(4733)]=(PointCommon.PinType)EmbeddedDataReader.ReadInt32(4737);
		}			
		}
		// Second outer guard, reached when no branch of the first group returned; its five
		// branches follow the same write, recurse, rewrite order as the first group.
		if	(EmbeddedDataReader.ReadInt32(4741)==(int)pins[EmbeddedDataReader.ReadInt32(4745)])
		{
		if	(EmbeddedDataReader.ReadInt32(4749)==(int)pins[EmbeddedDataReader.ReadInt32(4753)]&&EmbeddedDataReader.ReadInt32(4757)==(int)pins[EmbeddedDataReader.ReadInt32(4761)])
		{	
			pins[EmbeddedDataReader.ReadInt32(4765)]=(PointCommon.PinType)EmbeddedDataReader.ReadInt32(4769);
		     pins[EmbeddedDataReader.ReadInt32(4773)]=(PointCommon.PinType)EmbeddedDataReader.ReadInt32(4777);
	        pins[EmbeddedDataReader.ReadInt32(4781)]=(PointCommon.PinType)EmbeddedDataReader.ReadInt32(4785);
				if	(TryMatchNext
(	pins
, steps
, stepIndex+EmbeddedDataReader.ReadInt32(4789)
, ref	moveCount
)) return	EmbeddedDataReader.ReadInt32(4793)!=0;
		     pins[EmbeddedDataReader.ReadInt32(4797)]=(PointCommon.PinType)EmbeddedDataReader.ReadInt32(4801);
		     pins[EmbeddedDataReader.ReadInt32(4805)]=(PointCommon.PinType)EmbeddedDataReader.ReadInt32(4809);
		     pins[EmbeddedDataReader.ReadInt32(4813)]=(PointCommon.PinType)EmbeddedDataReader.ReadInt32(4817);
		}			
		if	(EmbeddedDataReader.ReadInt32(4821)==(int)pins[EmbeddedDataReader.ReadInt32(4825)]&&EmbeddedDataReader.ReadInt32(4829)==(int)pins[EmbeddedDataReader.ReadInt32(4833)])
		{	
			pins[EmbeddedDataReader.ReadInt32(4837)]=(PointCommon.PinType)EmbeddedDataReader.ReadInt32(4841);
		     pins[EmbeddedDataReader.ReadInt32(4845)]=(PointCommon.PinType)EmbeddedDataReader.ReadInt32(4849);
	        pins[EmbeddedDataReader.ReadInt32(4853)]=(PointCommon.PinType)EmbeddedDataReader.ReadInt32(4857);
				if	(TryMatchNext
(	pins
, steps
, stepIndex+EmbeddedDataReader.ReadInt32(4861)
, ref	moveCount
)) return	EmbeddedDataReader.ReadInt32(4865)!=0;
		     pins[EmbeddedDataReader.ReadInt32(4869)]=(PointCommon.PinType)EmbeddedDataReader.ReadInt32(4873);
		     pins[EmbeddedDataReader.ReadInt32(4877)]=(PointCommon.PinType)EmbeddedDataReader.ReadInt32(4881);
		     pins[EmbeddedDataReader.ReadInt32(4885)]=(PointCommon.PinType)EmbeddedDataReader.ReadInt32(4889);
		}			
		// First two-slot branch of the second group; moveCount is raised and lowered around the
		// recursion as in the first group.
		if	(EmbeddedDataReader.ReadInt32(4893)==(int)pins[EmbeddedDataReader.ReadInt32(4897)])
		{	
			pins[EmbeddedDataReader.ReadInt32(4901)]=(PointCommon.PinType)EmbeddedDataReader.ReadInt32(4905);
		     pins[EmbeddedDataReader.ReadInt32(4909)]=(PointCommon.PinType)EmbeddedDataReader.ReadInt32(4913);
				moveCount=moveCount+EmbeddedDataReader.ReadInt32(4917);
				if	(TryMatchNext
(	pins
, steps
, stepIndex+EmbeddedDataReader.ReadInt32(4921)
, ref	moveCount
)) return	EmbeddedDataReader.ReadInt32(4925)!=0;
				moveCount=moveCount-EmbeddedDataReader.ReadInt32(4929);
		     pins[EmbeddedDataReader.ReadInt32(4933)]=(PointCommon.PinType)EmbeddedDataReader.ReadInt32(4937);
		     pins[EmbeddedDataReader.ReadInt32(4941)]=(PointCommon.PinType)EmbeddedDataReader.ReadInt32(4945);
		}			
		if	(EmbeddedDataReader.ReadInt32(4949)==(int)pins[EmbeddedDataReader.ReadInt32(4953)])
		{	
			pins[EmbeddedDataReader.ReadInt32(4957)]=(PointCommon.PinType)EmbeddedDataReader.ReadInt32(4961);
		     pins[EmbeddedDataReader.ReadInt32(4965)]=(PointCommon.PinType)EmbeddedDataReader.ReadInt32(4969);
				moveCount=moveCount+EmbeddedDataReader.ReadInt32(4973);
				if	(TryMatchNext
(	pins
, steps
, stepIndex+EmbeddedDataReader.ReadInt32(4977)
, ref	moveCount
)) return	EmbeddedDataReader.ReadInt32(4981)!=0;
				moveCount=moveCount-EmbeddedDataReader.ReadInt32(4985);
		     pins[EmbeddedDataReader.ReadInt32(4989)]=(PointCommon.PinType)EmbeddedDataReader.ReadInt32(4993);
		     pins[EmbeddedDataReader.ReadInt32(4997)]=(PointCommon.PinType)EmbeddedDataReader.ReadInt32(5001);
		}			
		// Final branch; if its recursive call returns false too, control falls through to the
		// closing return.
		if	(EmbeddedDataReader.ReadInt32(5005)==(int)pins[EmbeddedDataReader.ReadInt32(5009)])
		{	
			pins[EmbeddedDataReader.ReadInt32(5013)]=(PointCommon.PinType)EmbeddedDataReader.ReadInt32(5017);
		     pins[EmbeddedDataReader.ReadInt32(5021)]=(PointCommon.PinType)EmbeddedDataReader.ReadInt32(5025);
				moveCount=moveCount+EmbeddedDataReader.ReadInt32(5029);
				if	(TryMatchNext
(	pins
, steps
, stepIndex+EmbeddedDataReader.ReadInt32(5033)
, ref	moveCount
)) return	EmbeddedDataReader.ReadInt32(5037)!=0;
				moveCount=moveCount-EmbeddedDataReader.ReadInt32(5041);
		     pins[EmbeddedDataReader.ReadInt32(5045)]=(PointCommon.PinType)EmbeddedDataReader.ReadInt32(5049);
		     pins[EmbeddedDataReader.ReadInt32(5053)]=(PointCommon.PinType)EmbeddedDataReader.ReadInt32(5057);
		}			
		}
		// Reached when neither outer guard led to a true recursive result; the returned flag is
		// read from embedded data like every other outcome.
		return EmbeddedDataReader.ReadInt32(5061)!=0;
	}
}
}
