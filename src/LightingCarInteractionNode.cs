using System;
using SampleUtils;

[Serializable]
public class LightingCarInteractionNode : CarInteractionNode
{
}
