/* File: medina_session_poll.cs */
using System;
using System.Collections.Generic;
using Support;
using CounterFormats = Medina.CounterFormatType;
using Widths = Medina.AnaloguePointWidth;


namespace Medina {
    public partial class MedinaSession {
        /// <summary>
        /// Advances a poll of currentRtu by one step per reply. It checks that responseObject has a
        /// type that currentState expects, copies the returned values into currentRtu's point
        /// arrays, and then either sends the next request through conveyMessage, usually after
        /// moving currentState, or ends the poll through CompleteOperation. The states hand on in
        /// the order digitals, then pulse counters or integrateds, then analogues, then strings. A
        /// step is skipped when its shopping list or point array is absent or empty. A reply of an
        /// unexpected type is logged through LogUnexpectedResponse, and the method returns without
        /// changing currentState.
        /// </summary>
        private void
        HandleResponse(

            MedinaMessage
            responseObject 
        )
        {

            // Only the five poll states have a case. Any other currentState reaches default and
            // throws.
            switch (
                currentState

            ) {
            // One state serves both halves of the digital poll, real and derived. The reply's
            // r.Derived flag tells the two halves apart, so this case runs twice when derived
            // digitals exist.
            case
                SessionState.POLL_DIGITAL
            : {
                    // A null responseObject fails this type test as well, so it is logged as
                    // unexpected rather than dereferenced.
                    if (
                        responseObject 
                        is 
                        MedMesCVsReadDigitalInputsResponse
                    )
                    {
                        // The is test above has already matched, so the as cast here cannot yield
                        // null.
                        var
                        r 
                            =

                                responseObject
                                as
                                    MedMesCVsReadDigitalInputsResponse
                            ;


                        this.log.Debug(
                                "GOT Response (" 
                            +   r.Digitals.Length
                            +   " inputs) ..."
                        );

                        // Each item is logged before the bounds check below, so the debug log also
                        // lists points that end up not being stored.
                        foreach(var item
                            in
                                r.Digitals
                        )
                        {
                            this.log.Debug(
                                "> name: "
                            +   item.Name
                            +   ":: Descr "
                            +   item.DescriptionShort
                            +   "; no= "
                            +   item.Number
                            +   "; real= "
                            +   ( item.Real
                                        ? "true"
                                        : "false"
                                )
                            + " value= "
                            +   item.Value
                            );

                            // The value is stored only when item.Number is a valid index into
                            // currentRtu.Digitals and the local point's Derived flag equals the
                            // reply's. Example: with 16 local digitals, numbers 0 to 15 can be
                            // stored, and 16 or -1 is dropped. In a derived reply, number 5 is
                            // dropped if local digital 5 is real.
                            if(
                                item.Number >= 0
                                &&
                                item.Number < currentRtu.Digitals.Length
                                &&
                                currentRtu.Digitals
                                    [
                                        item.Number
                                    ].Derived
                                ==
                                    r.Derived
                            )
                            {
                                currentRtu.Digitals
                                    [
                                        item.Number
                                    ].Value
                                        =
                                item.Value
                                ;
                            }
                        }

                        // After the real half, a derived request follows if the shopping list
                        // counts any derived digitals. Its reply comes back to this case with
                        // r.Derived true, which skips this block and moves on to counters or
                        // analogues.
                        if(
                            r.Derived
                            ==
                            false
                        )
                        {

                            if(
                                currentRtu.DigitalShoppingList
                                !=
                                null
                            )
                            {
                                if(
                                    currentRtu.DigitalShoppingList.NumDerived
                                    >   0
                                )
                                {
                                    // currentState stays POLL_DIGITAL, because this same case
                                    // handles the derived reply. The last argument is true, as in
                                    // the other derived requests. The real pulse counter request
                                    // passes false.
                                    var
                                    request
                                        =
                                        new
                                        MedMesCVsReadDigitalInputsPoll(
                                                currentRtu.GroupAddress
                                            ,   currentRtu.OutstationNumber
                                            ,   isAlternate
                                            ,   currentRtu.DigitalShoppingList
                                            ,   true
                                        )
                                        ;


                                    // conveyMessage gets every request built in this method,
                                    // always with verbose set to true.
                                    conveyMessage(
                                            request
                                        ,   verbose: 
                                                true
                                    );

                                    // Returning here stops the counter and analogue steps below
                                    // until the derived digital reply arrives.
                                    return;
                                }
                            }
                        }

                        // The pulse counter list decides the next step first. The analogue list is
                        // consulted only when there is no pulse counter list at all. If both lists
                        // are null, the poll completes after the digitals.
                        if(
                            currentRtu.PulseCounterShoppingList
                            !=
                            null
                        )
                        {
                            // Snapshot counters use the dedicated pulse counter request. Any other
                            // CounterFormat uses the point list request and POLL_INTEGRATEDS. In
                            // snapshot format, if NumReal and NumDerived are both 0, neither
                            // branch below runs, and control reaches the CompleteOperation call
                            // after this block, so no analogue step follows.
                            if(
                                currentRtu.CounterFormat
                                ==
                                    CounterFormats.COUNTER_SNAPSHOT
                            )
                            {
                                // The real points are polled first if there are any. Otherwise the
                                // poll goes straight to the derived ones. The POLL_PULSE_COUNTERS
                                // case sorts out a real reply from a derived one.
                                if(
                                    currentRtu.PulseCounterShoppingList.NumReal
                                    >   0
                                )
                                {
                                    var
                                    request
                                        =
                                        new
                                        MedMesCVsReadPulseCounterInputsPoll(
                                                currentRtu.GroupAddress
                                            ,   currentRtu.OutstationNumber
                                            ,   isAlternate
                                            ,   currentRtu.PulseCounterShoppingList
                                            ,   false
                                        )
                                        ;


                                    // The next reply is routed to POLL_PULSE_COUNTERS. That case
                                    // also sends the derived request when NumDerived is above
                                    // zero.
                                    currentState
                                        =
                                            SessionState
                                            .POLL_PULSE_COUNTERS;

                                    conveyMessage(
                                            request
                                        ,   verbose: 
                                            true
                                    );

                                    return;
                                }
                                else if(
                                    currentRtu.PulseCounterShoppingList.NumDerived
                                    >   0
                                )
                                {
                                    // Reached only when there are no real counters. Here the first
                                    // counter request is already the derived one, and its reply
                                    // skips the derived follow-up in POLL_PULSE_COUNTERS.
                                    var
                                    request
                                        =
                                        new
                                        MedMesCVsReadPulseCounterInputsPoll(
                                                currentRtu.GroupAddress
                                            ,   currentRtu.OutstationNumber
                                            ,   isAlternate
                                            ,   currentRtu.PulseCounterShoppingList
                                            ,   true
                                        )
                                        ;


                                    currentState
                                        =
                                            SessionState
                                            .POLL_PULSE_COUNTERS;

                                    conveyMessage(
                                            request
                                        ,   verbose: 
                                            true
                                    );

                                    return;
                                }
                            }
                            else
                            {
                                // The request takes the first entry of currentRtu.ShoppingLists.
                                // Its reply is expected as a PointValuesResponse, which
                                // POLL_INTEGRATEDS sorts into digitals, counters and analogues by
                                // point type.
                                var
                                request
                                    =
                                    new
                                    PointListPoll(
                                            currentRtu.GroupAddress
                                        ,   currentRtu.OutstationNumber
                                        ,   isAlternate
                                        ,   1
                                        ,   currentRtu.ShoppingLists[0]
                                        ,   true
                                    )
                                    ;

                                // POLL_INTEGRATEDS goes on to strings or completes. On this path
                                // no separate analogue request is sent.
                                currentState
                                    =
                                        SessionState
                                        .POLL_INTEGRATEDS;

                                conveyMessage(
                                        request
                                    ,   verbose: 
                                            true
                                );

                                return;
                            }
                        }
                        else if(
                            currentRtu.AnalogueShoppingList
                            !=
                            null
                        )
                        {
                            // With no pulse counter list but an analogue list, the next step is
                            // left to startNextPollOperation_, and currentState is not changed
                            // here.
                            startNextPollOperation_();
                            return;
                        }

                        // Nothing is left to read, so the poll completes here.
                        CompleteOperation(
                            OperationCompletionState.Returned
                        );
                        return;
                    }
                    else
                    {
                        // The reply is dropped and currentState stays POLL_DIGITAL, so a later
                        // matching reply is still processed.
                        LogUnexpectedResponse(
                                "ATTN:\tUnexpected response while poll"
                            ,   responseObject
                            ,   currentState
                        );
                        return;
                    }
                }
                break;
            
            // This case accepts either the dedicated pulse counter reply or a PointValuesResponse.
            // Replies of any other type are logged through the finish check at the end of the
            // case.
            case
                SessionState.POLL_PULSE_COUNTERS
            : {
                    // finish records that a reply of an accepted type has been stored. If it is
                    // still false at the end, the reply is treated as unexpected.
                    bool
                    finish
                        =
                            false
                        ;

                    // checkFurther records that a derived counter request has just been sent. It
                    // stops the step to analogues so this state can wait for the derived reply.
                    bool
                    checkFurther
                        =
                            false
                        ;

                    if(
                        responseObject 
                        is 
                        MedMesCVsReadPulseCounterInputsResponse
                    )
                    {

                        // The cast cannot yield null, because the is test above has already
                        // matched.
                        var
                        r 
                            =

                                responseObject
                                as
                                    MedMesCVsReadPulseCounterInputsResponse
                            ;


                        this.log.Debug(
                                "GOT Response (" 
                            +   r.PulseCounters.Length
                            +   " inputs) ..."
                        );

                        // Each reply entry is compared with each local counter. Values are matched
                        // by Number and Derived flag, not by array position, so the reply's order
                        // does not matter. A reply of n entries against m local counters makes n
                        // times m comparisons.
                        for(
                            int j = 0;
                            j < r.PulseCounters.Length;
                            j++
                        )
                        {
                            for(
                                int k = 0;
                                k < currentRtu.PulseCounters.Length;
                                k++
                            )
                            {
                                // p is the same reply entry on every pass of the inner loop. It
                                // depends only on j.
                                var
                                p 
                                    =
                                r.PulseCounters[j];

                                this.log.Debug(
                                        "> name: "
                                    +   p.Name
                                    +   ":: Descr "
                                    +   p.DescriptionShort
                                    +   "; no= "
                                    +   p.Number
                                    +   "; real= "
                                    +   ( p.Real
                                                ? "true"
                                                : "false"
                                        )
                                    +   " value= "
                                    +   p.Value
                                );

                                // Example: a real reply entry with Number 3 sets the Value of each
                                // local counter whose Derived is false and Number is 3, and a
                                // derived entry with Number 3 leaves those untouched. A reply
                                // entry with no matching local counter is dropped without error.
                                if(
                                    currentRtu.PulseCounters
                                        [
                                            k
                                        ].Derived
                                    ==
                                        p.Derived
                                )
                                {
                                    if(
                                        currentRtu.PulseCounters
                                            [
                                                k
                                            ].Number
                                        ==
                                        p.Number
                                    )
                                    {
                                        currentRtu.PulseCounters
                                            [
                                                k
                                            ].Value
                                                =
                                        p.Value
                                        ;
                                    }
                                }
                            }
                        }
                            // finish is set however many entries the reply held, so even an empty
                            // reply moves the poll on.
                            finish
                            =
                                true
                            ;

                        // A real reply with derived counters still to read sends the derived
                        // request and leaves currentState as it is. The derived reply returns to
                        // this case with r.Derived true and then proceeds to the finishing step.
                        if(
                            r.Derived
                            ==
                            false
                        )
                        {

                            if(
                                currentRtu.PulseCounterShoppingList
                                !=
                                null
                            )
                            {
                                if(
                                    currentRtu.PulseCounterShoppingList.NumDerived
                                    >   0
                                )
                                {
                                    // This mirrors the derived request sent from POLL_DIGITAL for
                                    // snapshot counters. Here it follows a real reply, so it is
                                    // sent only when real counters were read first.
                                    var
                                    request
                                        =
                                        new
                                        MedMesCVsReadPulseCounterInputsPoll(
                                                currentRtu.GroupAddress
                                            ,   currentRtu.OutstationNumber
                                            ,   isAlternate
                                            ,   currentRtu.PulseCounterShoppingList
                                            ,   true
                                        )
                                        ;


                                    conveyMessage(
                                            request
                                        ,   verbose: 
                                                true
                                    );

                                    // The finishing block below sees checkFurther true and does
                                    // nothing, so the method just breaks and waits in
                                    // POLL_PULSE_COUNTERS.
                                    checkFurther
                                        =
                                        true
                                        ;
                                }
                            }
                        }
                    }
                    else if(
                        responseObject is PointValuesResponse
                    )
                    {
                        // This branch stores counters by using item.Number directly as an index
                        // into currentRtu.PulseCounters, unlike the number-and-Derived match in
                        // the dedicated reply above.
                        var
                        r   =
                            responseObject
                                as
                                    PointValuesResponse;

                        this.log.Debug(
                            "GOT Response (point values) ..."
                        );

                        // Points are handled in reply order, so any points stored before a throw
                        // below stay stored.
                        foreach(var item in r.Values.Points)
                        {
                            if(item is PulseCounterPoint)
                            {
                                if(
                                    item.Number >= 0
                                    &&
                                    item.Number < currentRtu.PulseCounters.Length
                                )
                                {
                                    // Out-of-range numbers fail the bounds check above and are
                                    // dropped silently. Example: with 8 local counters, Number 8
                                    // is ignored.
                                    currentRtu.PulseCounters[item.Number].Value
                                        = ((PulseCounterPoint)item).Value
                                        ;
                                }
                            }
                            else
                            {
                                // Any point that is not a pulse counter aborts with an exception.
                                // currentState stays POLL_PULSE_COUNTERS and nothing further is
                                // sent.
                                throw new
                                InvalidOperationException(
                                        "Unexpected Integrated Response "
                                    +   item.ToString()
                                );
                            }
                        }

                        // A PointValuesResponse never triggers the derived follow-up, because
                        // checkFurther stays false on this path.
                        finish
                            =
                                true
                            ;
                    }

                    // When finish and checkFurther are both true, neither inner branch runs and
                    // the case ends at its break. When finish is false, the reply was of neither
                    // accepted type.
                    if(
                        finish
                    )
                    {
                        if(
                            checkFurther
                            ==
                                false
                        )
                        {
                            // Narrow analogue outstations go to the next poll operation, but only
                            // when an analogue list exists. Without one, the poll completes.
                            if(
                                currentRtu.AnalogueWidth
                                ==
                                Widths.NARROW
                            )
                            {
                                // Narrow analogue outstations without an analogue list complete
                                // here, so strings are not read on that path.
                                if(
                                    currentRtu.AnalogueShoppingList
                                    !=
                                    null
                                )
                                {
                                    startNextPollOperation_();
                                    return;
                                }

                                CompleteOperation(
                                    OperationCompletionState.Returned
                                );
                                return;
                            }
                            else
                            {
                                // Any width other than NARROW uses the request built by
                                // createBigAnaloguePoll_ from analoguePrecision_. Its reply is
                                // handled in POLL_ANALOGUE, which expects either analogue reply
                                // type.
                                var
                                request =
                                createBigAnaloguePoll_(
                                        analoguePrecision_
                                )
                                ;
                                currentState = SessionState.POLL_ANALOGUE;

                                conveyMessage(
                                        request
                                    ,   verbose: 
                                            true
                                );

                                return;
                            }
                        }
                    }
                    else
                    {
                        LogUnexpectedResponse(
                                "ATTN:\tUnexpected response while poll"
                            ,   responseObject
                            ,   currentState
                        );
                        return;
                    }
                }
                break;

            // This case handles two reply shapes. The standard analogue reply is split into real
            // and derived halves like the digitals. The big analogue reply is stored in a way
            // chosen by its r.Mode.
            case
                SessionState.POLL_ANALOGUE
            : {
                    if(
                        responseObject 
                        is 
                        MedMesCVsReadAnalogueInputsResponse
                    )
                    {
                        // The cast cannot yield null once the is test has matched.
                        var
                        r 
                            =

                                responseObject
                                as
                                    MedMesCVsReadAnalogueInputsResponse
                            ;


                        this.log.Debug(
                                "GOT Response (" 
                            +   r.Analogues.Length
                            +   " inputs) ..."
                        );

                        // As with the counters, each reply entry is compared against every local
                        // analogue, so matching does not depend on reply order.
                        for(
                            int j = 0;
                            j < r.Analogues.Length;
                            j++
                        )
                        {
                            var item = r.Analogues[j];

                            this.log.Debug(
                                "> name: "
                            +   item.Name
                            +   ":: Descr "
                            +   item.ToString()
                            + " value= "
                            );

                            for(
                                // Analogues are least often polled ...
                                int k = 0;
                                k < currentRtu.Analogues.Length;
                                k++
                            )
                            {
                                // A local analogue is updated only when both its Derived flag and
                                // its Number equal the reply entry's. Entries without a match are
                                // dropped.
                                if(
                                    currentRtu.Analogues
                                        [
                                            k
                                        ].Derived
                                    ==
                                        item.Derived
                                )
                                {
                                    if(
                                        currentRtu.Analogues
                                            [
                                                k
                                            ].Number
                                        ==
                                        item.Number
                                    )
                                    {
                                        // The value goes through SetValue with the raw data, not a
                                        // direct assignment. It uses r.Analogues[j], which is the
                                        // same entry as item.
                                        currentRtu.Analogues
                                            [
                                                k
                                            ].SetValue(
                                                r.Analogues[j].RawData
                                            );
                                    }
                                }
                            }
                        }


                        // After a real reply, a derived request is sent if the analogue list has
                        // derived points, and currentState stays POLL_ANALOGUE. The && stops
                        // before NumDerived when the list is null.
                        if(
                            r.Derived
                            ==
                            false
                        )
                        {
                            if(
                                currentRtu.AnalogueShoppingList
                                !=
                                null
                                &&
                                currentRtu.AnalogueShoppingList.NumDerived
                                >   0
                            )
                            {
                                // The derived reply returns to this branch with r.Derived true. It
                                // skips this block and goes on to strings or completion.
                                var
                                request =
                                new MedMesCVsReadAnalogueInputsPoll(
                                        currentRtu.GroupAddress
                                    ,   currentRtu.OutstationNumber
                                    ,   isAlternate
                                    ,   currentRtu.AnalogueShoppingList
                                    ,   true
                                )
                                ;
                                conveyMessage(
                                        request
                                    ,   verbose: 
                                            true
                                );

                                return;
                            }
                        }
                        // Strings are read only when needToReadStrings_ is set and the outstation
                        // has at least one string. Otherwise the poll completes right after the
                        // analogues.
                        if(
                            needToReadStrings_
                        )
                        {
                            if(
                                currentRtu.Strings.Length
                                !=
                                    0
                            )
                            {
                                // stringCounter_ restarts at 0, because GET_STRING checks each
                                // reply's PointNumber against it.
                                stringCounter_
                                    = 
                                    0
                                    ;

                                var
                                request
                                    =
                                    new
                                    MedMesStringReadPoll(
                                            currentRtu.GroupAddress
                                        ,   currentRtu.OutstationNumber
                                        ,   isAlternate
                                        ,   stringCounter_
                                    )
                                    ;


                                // From here GET_STRING requests one string per reply until the
                                // counter reaches Strings.Length.
                                currentState
                                    = SessionState.GET_STRING;

                                conveyMessage(
                                        request
                                    ,   verbose: 
                                            true
                                );
                                return;
                            }
                        }

                        // Reached when no derived request and no string read was started. The poll
                        // ends as Returned.
                        CompleteOperation(
                            OperationCompletionState.Returned
                        );
                        return;
                    }
                    else if(
                        responseObject
                        is
                        MedMesBigCVsReadAnalogueInputsResponse
                    )
                    {
                        // The cast cannot yield null once the is test has matched.
                        var
                        r 
                            =
                                responseObject
                                as
                                    MedMesBigCVsReadAnalogueInputsResponse
                            ;


                        this.log.Debug(
                                "GOT Response (" 
                            +   r.Analogues.Length
                            +   " inputs) ..."
                        );

                        // complete is true only when a further selective request has been sent. In
                        // that case the poll stays in this state instead of moving to strings or
                        // completion.
                        bool
                        complete =
                            false
                            ;

                        switch(r.Mode)
                        {
                        // An unconditional full reply stores ValueBig by using item.Number as an
                        // index, and drops out-of-range numbers. It then asks again, selectively,
                        // for every local analogue flagged Float.
                        case
                            ChangeAccess_Values_Format_None.FORMAT_FLOAT_FULLY_UNCONDITIONALLY
                        : {
                                foreach(var item in r.Analogues)
                                {
                                    if(
                                        item.Number >= 0
                                        &&
                                        item.Number < currentRtu.Analogues.Length
                                    )
                                    {
                                        currentRtu.Analogues[
                                                item.Number
                                            ].ValueBig
                                                =
                                                    item.ValueBig;
                                    }
                                }

                                // normalFloats holds, as bytes, the indexes of the local analogues
                                // that have Float set. Example: if analogues 1 and 4 are floats,
                                // the request asks for points {1, 4}. An index above 255 would
                                // make Convert.ToByte throw OverflowException.
                                List<byte> normalFloats
                                    =
                                    new List<byte>()
                                    ;

                                for(
                                    int i = 0;
                                    i < currentRtu.Analogues.Length;
                                    i++
                                )
                                {
                                    if(
                                        currentRtu.Analogues
                                            [
                                                i
                                            ].Float
                                        ==
                                        true
                                    )
                                    {
                                        normalFloats.Add(
                                                Convert.ToByte(
                                                    i
                                                )
                                        );
                                    }
                                }
                                if(
                                    normalFloats.Count
                                    >   0
                                )
                                {
                                    complete
                                        =
                                        true
                                        ;

                                    var
                                    request =
                                    new MedMesBigCVsReadAnalogueInputsPoll(
                                            currentRtu.GroupAddress
                                        ,   currentRtu.OutstationNumber
                                        ,   isAlternate
                                        ,   selectiveAccess: true
                                        ,   requestedPoints: normalFloats.ToArray()
                                    );

                                    // ToArray builds a new array on each call, so the request and
                                    // currentRtu.requestedPoints get separate arrays with the same
                                    // contents.
                                    currentRtu.requestedPoints
                                        =
                                            normalFloats.ToArray()
                                            ;

                                    // The selective reply comes back to this same branch and is
                                    // stored by its own r.Mode. If no local analogue is Float, no
                                    // request is sent, complete stays false, and the poll moves
                                    // on.
                                    currentState
                                        =
                                        SessionState.POLL_ANALOGUE;

                                    conveyMessage(
                                            request
                                        ,   verbose: 
                                                true
                                    );
                                }
                            }
                            break;

                        case
                            ChangeAccess_Values_Format_None.FORMAT_BITMASK_REPLACEMENT
                        : {
                                // Bitmask replacement pairs entries by array position, not by
                                // item.Number, and stops at the shorter array. Example: 10 reply
                                // entries against 8 local analogues update local 0 to 7 and ignore
                                // the last two reply entries.
                                for(
                                    int i = 0;
                                    i < r.Analogues.Length
                                    && i < currentRtu.Analogues.Length;
                                    i++
                                )
                                {
                                    var item = r.Analogues[i];

                                    /*
                                     *	Note:	We have to implicitly rely
                                     *		on monotonic order here.
                                     */
                                    this.log.Debug(
                                            "> name: "
                                        +   item.Name
                                        +   ":: Descr "
                                        +   item.DescriptionShort
                                        +   "; no= "
                                        +   item.Number
                                        +   " value= "
                                    );

                                    // Each paired local analogue takes the reply entry's raw data
                                    // through SetValue, the same path the standard analogue reply
                                    // uses.
                                    currentRtu.Analogues[
                                            i
                                        ].SetValue(
                                            r.Analogues[i].RawData
                                        );
                                }
                            }
                            break;

                        case
                            ChangeAccess_Values_Format_None.FORMAT_FLOAT_UNCONDITIONAL_EXCEPTION_ONLY
                        :
                        case
                            ChangeAccess_Values_Format_None.FORMAT_FLOAT_SELECTIVE_EXCEPTION_ONLY
                        : {
                                // The two exception-only modes share this code. They store
                                // ValueFloat by using item.Number as an index and drop
                                // out-of-range numbers. Local analogues that are absent from the
                                // reply keep their earlier values.
                                foreach(var item in r.Analogues)
                                {
                                    if(
                                        item.Number >= 0
                                        &&
                                        item.Number < currentRtu.Analogues.Length
                                    )
                                    {
                                        currentRtu.Analogues[
                                                item.Number
                                            ].ValueFloat
                                                =
                                                    item.ValueFloat;
                                    }
                                }
                            }
                            break;
                        }

                        // Reached after every mode case. A mode that matches none of the four
                        // listed cases stores nothing, leaves complete false, and still moves on
                        // to strings or completion.
                        if(
                            complete
                            ==
                            false
                        )
                        {
                            // The string step starts here exactly as it does after the standard
                            // analogue reply.
                            if(
                                needToReadStrings_
                            )
                            {
                                if(
                                    currentRtu.Strings.Length
                                    !=
                                        0
                                )
                                {
                                    stringCounter_
                                        = 
                                        0
                                        ;

                                    var
                                    request
                                        =
                                        new
                                        MedMesStringReadPoll(
                                                currentRtu.GroupAddress
                                            ,   currentRtu.OutstationNumber
                                            ,   isAlternate
                                            ,   stringCounter_
                                        )
                                        ;


                                    currentState
                                        =
                                        SessionState.GET_STRING;

                                    conveyMessage(
                                            request
                                        ,   verbose: 
                                                true
                                    );
                                    return;
                                }
                            }
                            // The poll ends as Returned when strings are not needed or there are
                            // none.
                            CompleteOperation(
                                OperationCompletionState.Returned
                            );
                            return;
                        }
                    }
                    else
                    {
                        // Any other reply is logged and ignored, and currentState stays
                        // POLL_ANALOGUE.
                        LogUnexpectedResponse(
                                "ATTN:\tUnexpected response while poll"
                            ,   responseObject
                            ,   currentState
                        );
                        return;
                    }
                }
                break;

            // This case stores a mixed point-list reply by point type. Each type indexes its own
            // local array by item.Number, and out-of-range numbers are dropped.
            case
                SessionState.POLL_INTEGRATEDS
            : {
                    if(
                        responseObject
                        is
                        PointValuesResponse
                    )
                    {
                        var
                        r   =
                            responseObject
                                as
                                    PointValuesResponse;

                        this.log.Debug(
                            "GOT Response (point values) ..."
                        );

                        // Points are stored in reply order, so any stored before an unexpected
                        // point type stay stored when the exception below is thrown.
                        foreach(var item in r.Values.Points)
                        {
                            if(item is DigitalPoint)
                            {
                                if(
                                    item.Number >= 0
                                    &&
                                    item.Number < currentRtu.Digitals.Length
                                )
                                {
                                    currentRtu.Digitals[item.Number].Value
                                        = ((DigitalPoint)item).Value
                                        ;
                                }
                            }
                            else if(item is PulseCounterPoint)
                            {
                                if(
                                    item.Number >= 0
                                    &&
                                    item.Number < currentRtu.PulseCounters.Length
                                )
                                {
                                    currentRtu.PulseCounters[item.Number].Value
                                        = ((PulseCounterPoint)item).Value
                                        ;
                                }
                            }
                            else if(item is AnaloguePoint)
                            {
                                if(
                                    item.Number >= 0
                                    &&
                                    item.Number < currentRtu.Analogues.Length
                                )
                                {
                                    // An analogue stored here also has OverRange and UnderRange
                                    // cleared, so flags left from an earlier poll do not remain on
                                    // the new value.
                                    currentRtu.Analogues[item.Number].Value
                                        = ((AnaloguePoint)item).Value
                                        ;
                                    currentRtu.Analogues[item.Number].OverRange
                                        = false
                                        ;
                                    currentRtu.Analogues[item.Number].UnderRange
                                        = false
                                        ;
                                }
                            }
                            else
                            {
                                // Any point type other than digital, pulse counter or analogue
                                // aborts with an exception, and currentState stays
                                // POLL_INTEGRATEDS.
                                throw new
                                InvalidOperationException(
                                        "Unexpected Integrated Response "
                                    +   item.ToString()
                                );
                            }
                        }

                        // The string step starts only when needToReadStrings_ is set and the
                        // outstation has strings. Otherwise the poll completes.
                        if(
                            needToReadStrings_
                            &&
                            currentRtu.Strings.Length
                            !=
                                0
                        )
                        {
                            stringCounter_
                                = 
                                0
                                ;

                            var
                            request
                                =
                                new
                                MedMesStringReadPoll(
                                        currentRtu.GroupAddress
                                    ,   currentRtu.OutstationNumber
                                    ,   isAlternate
                                    ,   stringCounter_
                                )
                                ;


                            currentState
                                =
                                SessionState.GET_STRING;

                            conveyMessage(
                                    request
                                ,   verbose: 
                                        true
                            );
                            return;
                        }

                        CompleteOperation(
                            OperationCompletionState.Returned
                        );
                        return;
                    }

                    // Only a reply that is not a PointValuesResponse reaches this call. Every path
                    // in this case returns, so the case needs no break.
                    LogUnexpectedResponse(
                            "ATTN:\tUnexpected response while poll"
                        ,   responseObject
                        ,   currentState
                    );
                    return;
                }

            // Strings are read one per reply. Each reply must carry a PointNumber equal to
            // stringCounter_. Its text is stored at that index, and the next request asks for the
            // following number until every string is read.
            case
                SessionState.GET_STRING
            : {
                    if(
                        responseObject
                        is
                        MedMesStringReadResponse
                    )
                    {
                        var
                        r 
                            =

                                responseObject
                                as
                                    MedMesStringReadResponse
                            ;


                        this.log.Debug(
                                "GOT Response (str no= "
                            +   r.PointNumber
                            +   "; string= \""
                            +   r.StringValue
                            +   "\")"
                        );

                        // A reply for any other string number ends the whole poll with Err.
                        // Strings stored before it keep their new values.
                        if(
                            stringCounter_
                            !=
                            r.PointNumber
                        )
                        {
                            this.log.Warn(
                                    "GOT Response (str string= \""
                                +   r.StringValue
                                +   "\"; expected= "
                                +   stringCounter_
                                +   "; got= "
                                +   r.StringValue
                                +   "\""
                            );

                            CompleteOperation(
                                OperationCompletionState.Err
                            );

                            return;
                        }

                        // The index is not range-checked here. In this method, GET_STRING is
                        // entered only with a non-empty Strings array, and the poll completes as
                        // soon as the counter reaches its length.
                        currentRtu.Strings[stringCounter_].Value
                            =
                                r.StringValue;

                        // The cast keeps the sum in stringCounter_'s byte type. Past 255 it would
                        // wrap to 0.
                        stringCounter_
                            =
                                (byte)(
                                        stringCounter_
                                    +   1
                                )
                                ;

                        // Example: with three strings, replies 0, 1 and 2 are stored, and the
                        // counter then reaches 3. That equals Strings.Length, so the poll
                        // completes without a fourth request.
                        if(
                                stringCounter_
                            >=
                                currentRtu.Strings.Length 
                        )
                        {
                            // Last string seen ..
                            CompleteOperation(
                                OperationCompletionState.Returned
                            );
                            return;
                        }

                        // The next string is requested with the advanced counter, and currentState
                        // stays GET_STRING.
                        var
                        request
                            =
                            new
                            MedMesStringReadPoll(
                                    currentRtu.GroupAddress
                                ,   currentRtu.OutstationNumber
                                ,   isAlternate
                                ,   stringCounter_
                            )
                            ;


                        conveyMessage(
                                request
                            ,   verbose: 
                                    true
                        );
                        return;
                    }
                    else if(
                        responseObject
                        is
                        MedMesErrorResponse
                    )
                    {
                        /*
                         *	Some outstations have no strings programmed
                         *	and answer the first string read with an
                         *	error; then all strings are taken as empty.
                         */
                        if(
                            stringCounter_
                            ==
                            0
                        )
                        {
                            // Example: with three strings and an error reply to the first read,
                            // Strings[0] to Strings[2] are all set to the empty string, and the
                            // counter ends at 3.
                            while(
                                stringCounter_
                                <
                                currentRtu.Strings.Length 
                            )
                            {
                                currentRtu.Strings[
                                        stringCounter_
                                ].Value
                                    =
                                    "";

                                stringCounter_
                                    =
                                        (byte)(
                                                stringCounter_
                                            +   1
                                        )
                                        ;
                            }

                            // After the fill, the poll ends as Returned, not Err.
                            CompleteOperation(
                                OperationCompletionState.Returned
                            );
                            return;
                        }
                        else
                        {
                            // An error after at least one string has been read is treated as
                            // unexpected. It is logged, no completion is signalled, and
                            // currentState stays GET_STRING.
                            LogUnexpectedResponse(
                                    "ATTN:\tUnexpected response while poll"
                                ,   responseObject
                                ,   currentState
                            );
                            return;
                        }
                    }
                    else
                    {
                        LogUnexpectedResponse(
                                "ATTN:\tUnexpected response while poll"
                            ,   responseObject
                            ,   currentState
                        );
                        return;
                    }
                }

            // Any state outside the poll sequence throws, naming the state and the reply type. A
            // null responseObject here would throw from GetType before the exception is built.
            default:
                throw new
                InvalidOperationException(
                        "ATTN:\tUnexpected Poll Response Context: "
                    +   currentState.ToString()
                    +   " Response Code: "
                    +   responseObject.GetType()
                );
            }

        }
    }
}
