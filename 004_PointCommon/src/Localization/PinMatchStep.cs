/*
 * Hands pins, the step list and the shared move counter to the step at stepIndex; each outcome
 * returns a flag read from embedded data rather than a literal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PointCommon;
using Localization;
namespace Lookups
{
    internal abstract class PinMatchStep
    {
    internal abstract bool TryMatch
	(	PointCommon.PinType[] pins
	,	System.Collections.Generic.List<PinMatchStep> steps
	,	int stepIndex
	,	ref int moveCount
	);
    internal virtual bool TryMatchNext
	(	PointCommon.PinType[] pins
	,	System.Collections.Generic.List<PinMatchStep> steps
	,	int stepIndex
	,	ref int moveCount
	)
	{
		// Past the end of the list no step runs and pins are left untouched.
		if	(stepIndex<steps.Count)
		{
		if	(steps[stepIndex].TryMatch
(	pins
, steps
, stepIndex
, ref	moveCount
))
	return	EmbeddedDataReader.ReadInt32(4409)!=0;
		}
		else
	return	EmbeddedDataReader.ReadInt32(4413)!=0;
		return	EmbeddedDataReader.ReadInt32(4417)!=0;
	}
}
}
