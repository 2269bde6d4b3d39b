/*
 * Names one experience curve, a list of per-level exp costs looked up by id.
 */
using System.Collections.Generic;
using System;

[Serializable]
public class ExpData
{
    public string id;
    public List<int> expRewardList;
}
