/*
 * Pack metadata: display order, name, icon, sponsored flag and a list of scenario path strings.
 */
using UnityEngine;
using System.Collections.Generic;

public interface IScenarioPackInfo: IIdResourceType<ScenarioPackId>
{
   int displayOrder { get; }
   string packName { get; }
   Sprite icon { get; }
   bool isSponsored { get; }
   List<string> scenarioPaths { get; }
}
