using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using DORNEMEX;
using DORNEMEX.CarManager;
using DORNEMEX.CharacterManager;
using DORNEMEX.GameState;
using DORNEMEX.Types;
using DORNEMEX.UI.MachUI;
using DORNEMEX.UI.PaintKitTextureBuilder;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Cars, characters and paint, and my driver / my cars from the main menu.
    /// </summary>
    [Collection("Player")]
    public class CarsTests
    {
        private static ILeagueManager leagues
        {
            get { return InterfaceSingleton<LeagueManager, ILeagueManager>.Instance; }
        }

        /// <summary>Runs a routine of the game to its end, a frame at a time.</summary>
        private static void run(IEnumerator routine)
        {
            bool done = false;
            UICar.Instance.StartCoroutine(run_then(routine, () => done = true));
            Boot.RunUntil(() => done, 600);
        }

        private static IEnumerator run_then(IEnumerator routine, Action done)
        {
            yield return routine;
            done();
        }

        private static PersonaId persona(LeagueType league, int idx)
        {
            return leagues.GetLeagueDataProvider(league).personaList[idx].id;
        }

        /// <summary>An appearance id as the content names it (the game makes them from its data only).</summary>
        private static CarAppearanceId appearance(string value)
        {
            CarAppearanceId id = (CarAppearanceId)Activator.CreateInstance(typeof(CarAppearanceId), true);
            typeof(BaseIdType<string, CarAppearanceId>).GetField("m_value", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(id, value);
            return id;
        }

        /// <summary>The texture on the body of the UI car shown.</summary>
        private static string ui_car_body_texture()
        {
            foreach (MeshRenderer r in UICar.Instance.GetComponentsInChildren<MeshRenderer>())
            {
                if (r.gameObject.activeInHierarchy && r.name == "Body_LOD0")
                {
                    return r.sharedMaterials[0].mainTexture.name;
                }
            }
            return null;
        }

        private static string open_screen()
        {
            List<AMachScreen> screens = MachUIWindowManager.GetOpenScreens();
            return screens.Count > 0 ? screens[screens.Count - 1].GetType().Name : null;
        }

        // The start readies the cars and the UI car; an appearance from content goes on
        // the UI car and another replaces it.
        [Fact]
        public void UICarTakesAnAppearanceFromContentAndAnotherReplacesIt()
        {
            Boot.Start();
            Boot.RunUntil(CarManager.IsReady, 120);

            CarAppearanceId first = CarAppearanceManager.GetDefaultCarAppearanceForPersona(persona(LeagueType.CUP, 2));
            run(UICar.SetCarAppearance(first));
            Assert.Equal("CUP_APP_2_Paint", ui_car_body_texture());
            Assert.Equal("Tyler Holt", CarAppearanceManager.GetCarAppearance(first).displayName);

            CarAppearanceId second = CarAppearanceManager.GetDefaultCarAppearanceForPersona(persona(LeagueType.CUP, 5));
            run(UICar.SetCarAppearance(second));
            Assert.Equal("CUP_APP_5_Paint", ui_car_body_texture());
            Assert.Equal(second, UICar.Instance.GetDesiredCarAppearance());
            Assert.Equal(CarAppearanceCachedState.Unloaded, CarAppearanceManager.GetCarAppearanceCachedState(first));
        }

        private static Color[] live_car_pixels()
        {
            return ((Texture2D)PaintKitCarTextureBuilder.Instance.GetLiveCarTexture()).GetPixels();
        }

        // My Cars and My Driver from the main menu, changes made and saved, still there
        // after a new start; a row stops at its last choice.
        [Fact]
        public void MyCarsAndMyDriverKeepAChange()
        {
            string data = Boot.Start();
            Boot.Frames(30);
            Boot.Press(KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.Return);
            Boot.Frames(60);
            Assert.Equal("Common_PaintKit", open_screen());
            // The paint kit brings the garage camera's depth of field in to the car.
            Assert.Equal(1f, DORNEMEX.UI.UIGarage.GetGarageUIScript().GetMainCamera().GetComponent<PostProcessingAnimationHelper>().focusDistance);
            // Paint Scheme (selected first) from the first scheme past the last of the three.
            Boot.Press(KeyCode.RightArrow, KeyCode.RightArrow, KeyCode.RightArrow, KeyCode.RightArrow);
            // Base Paint's colour picker: from white up to black, its shade, done; the car's
            // texture changes with it.
            Color[] before = live_car_pixels();
            Boot.Press(KeyCode.DownArrow, KeyCode.Return, KeyCode.UpArrow, KeyCode.Return, KeyCode.Return);
            Color[] black = live_car_pixels();
            Assert.NotEqual(before, black);
            // The decals page, the first slot's picker, its first decal, taken: painted on the car.
            Boot.Press(KeyCode.E, KeyCode.Return, KeyCode.DownArrow, KeyCode.Return);
            Assert.NotEqual(black, live_car_pixels());
            Boot.Press(KeyCode.Escape, KeyCode.Return);
            Boot.Frames(60);
            Assert.Equal("Common_GridMainMenu", open_screen());

            // My Driver, set up on the first preset (outfit and hat style 1): the helmet page and
            // the next hat style, the outfit page and the outfit styles up to the last of four; the
            // character edited wears them, painted with the live outfit and hat textures. Back out
            // and save.
            Boot.Press(KeyCode.RightArrow, KeyCode.Return);
            Boot.Frames(60);
            Assert.Equal("Common_CharacterCreator", open_screen());
            Boot.Press(KeyCode.E, KeyCode.RightArrow, KeyCode.E, KeyCode.RightArrow, KeyCode.RightArrow, KeyCode.RightArrow);
            GameObject driver = UnityEngine.Object.FindObjectOfType<CharacterEditInstance>().gameObject;
            Material outfit = driver.transform.Find("M_Body").GetComponent<SkinnedMeshRenderer>().sharedMaterials[0];
            Material hat = driver.transform.Find("M_Cap").GetComponent<SkinnedMeshRenderer>().sharedMaterials[0];
            Assert.StartsWith("L_Body_03", outfit.name);
            Assert.Same(PaintKitCarTextureBuilder.Instance.GetLiveOutfitTexture(), outfit.mainTexture);
            Assert.StartsWith("L_Hat_03", hat.name);
            Assert.Same(PaintKitCarTextureBuilder.Instance.GetLiveHatTexture(), hat.mainTexture);
            Boot.Press(KeyCode.Escape, KeyCode.Return);
            Boot.Frames(120);
            Assert.Equal("Common_GridMainMenu", open_screen());

            Boot.Start(data);
            PaintKitCarTextureBuilder.PaintKitDefinition kit = GSProxy.playerState.GetPaintKitDefinition(LeagueType.CUP);
            Assert.Equal(2, PaintKitCarTextureBuilder.Instance.FindPinstripeSpriteIdx(kit, kit.pinstripe));
            Assert.Equal("Car_22_7", kit.base_color.ToString());
            Assert.Equal(new PaintKitCarTextureBuilder.SpriteFinderData(0, 0, 0), kit.decals[(int)PaintKitCarTextureBuilder.DecalCarGraphicGroups.HOOD]);
            Assert.Equal(3, CareerCharacterState.GetCharacterState().OutfitMatIdx);
            Assert.Equal(3, CareerCharacterState.GetCharacterState().HatMatIdx);
        }

        // Every persona of the content (the field and the career drivers of each league) has a
        // default appearance that loads onto the UI car.
        [Fact]
        public void EveryPersonaHasADefaultAppearanceThatLoads()
        {
            Boot.Start();
            foreach (LeagueType league in LeagueManager.GetValidLeagues())
            {
                run(leagues.SetCurrentLeague(league));
                ILeagueDataProvider data = leagues.GetLeagueDataProvider(league);
                foreach (PersonaList list in new[] { data.personaList, data.careerPersonaList })
                {
                    for (int i = 0; i < list.Count; ++i)
                    {
                        CarAppearanceId id = CarAppearanceManager.GetDefaultCarAppearanceForPersona(list[i].id);
                        run(UICar.SetCarAppearance(id));
                        Assert.Equal(id + "_Paint", ui_car_body_texture());
                    }
                }
            }
        }

        // A locked (DLC) appearance is neither offered nor kept until it is unlocked; an
        // age-restricted one takes over the default only once the player's age is verified.
        [Fact]
        public void AppearanceRulesLockedAgeRestrictedAndDefaults()
        {
            Boot.Start();
            PersonaId with_dlc = persona(LeagueType.CUP, 0);
            PersonaId with_age = persona(LeagueType.CUP, 1);
            CarAppearanceId plain0 = appearance("CUP_APP_0");
            CarAppearanceId dlc = appearance("CUP_APP_0_DLC");
            CarAppearanceId plain1 = appearance("CUP_APP_1");
            CarAppearanceId age = appearance("CUP_APP_1_AGE");

            Assert.Equal(plain0, CarAppearanceManager.GetDefaultCarAppearanceForPersona(with_dlc));
            Assert.True(CarAppearanceManager.IsCarAppearanceLocked(dlc));
            Assert.False(CarAppearanceManager.IsCarAppearanceLocked(plain0));
            Assert.Equal(new[] { plain0 }, CarAppearanceManager.GetCarAppearancesForPersona(with_dlc, true));
            Assert.Equal(plain0, CarAppearanceManager.FixupUnavailableCarAppearance("test", dlc, with_dlc));

            DLCUnlockManager.Instance.SetUnlocked("CarAppearance", "CUP_APP_0_DLC");
            Assert.Equal(new[] { plain0, dlc }, CarAppearanceManager.GetCarAppearancesForPersona(with_dlc, false));
            Assert.False(CarAppearanceManager.IsCarAppearanceLocked(dlc));
            Assert.Equal(dlc, CarAppearanceManager.FixupUnavailableCarAppearance("test", dlc, with_dlc));

            Assert.Equal(plain1, CarAppearanceManager.GetDefaultCarAppearanceForPersona(with_age));
            Assert.Equal(new[] { plain1 }, CarAppearanceManager.GetCarAppearancesForPersona(with_age, true));
            Assert.Equal(plain1, CarAppearanceManager.FixupAgeRestrictedCarAppearance(age, with_age));

            GSProxy.playerState.GetSettingsData().playerAgeIsVerified = true;
            Assert.Equal(age, CarAppearanceManager.GetDefaultCarAppearanceForPersona(with_age));
            Assert.Equal(new[] { age, plain1 }, CarAppearanceManager.GetCarAppearancesForPersona(with_age, true));
            Assert.Equal(age, CarAppearanceManager.FixupAgeRestrictedCarAppearance(age, with_age));
        }

        /// <summary>A hit on the rear of the car with the given push, in the car's own axes.</summary>
        private static void hit_rear(CarBlender cb, float push)
        {
            Transform t = cb.transform;
            ContactPoint contact = new ContactPoint(t.localToWorldMatrix.MultiplyPoint(new Vector3(0f, 0.5f, -3.2f)), t.forward);
            ((ICarCollisionListener)cb).NotifyCollision(0, null, new Collision(t.TransformDirection(new Vector3(0f, 0f, push)), new[] { contact }));
        }

        // Each hit goes to the next damage level in turn; the blends move to the damage at most
        // 0.2 a tick, the neighbours follow within 0.25, and a shape's levels never add up past 1.
        [Fact]
        public void DamageBlendingLevels()
        {
            Boot.Start();
            run(UICar.SetCarAppearance(CarAppearanceManager.GetDefaultCarAppearanceForPersona(persona(LeagueType.CUP, 0))));
            Boot.Frames(1);
            CarBlender cb = UICar.Instance.GetComponentInChildren<CarBlender>();

            CarBlender.SetDamageMode(PhysType.DamageMode.DM_DISABLED);
            hit_rear(cb, 14500f);
            CarBlender.SetDamageMode(PhysType.DamageMode.DM_FULL);
            hit_rear(cb, 900f);
            cb.DamageFixedUpdate();
            Assert.Equal(0f, cb.DebugGetBlendForSphere(CarBlendShape.REAR, CarDamageLevel.MEDIUM));

            // Half of the strongest crush, on the medium level first.
            hit_rear(cb, 14500f);
            cb.DamageFixedUpdate();
            Assert.Equal(0.2f, cb.DebugGetBlendForSphere(CarBlendShape.REAR, CarDamageLevel.MEDIUM), 3);
            cb.DamageFixedUpdate();
            cb.DamageFixedUpdate();
            Assert.Equal(0.5f, cb.DebugGetBlendForSphere(CarBlendShape.REAR, CarDamageLevel.MEDIUM), 3);
            Assert.Equal(0.25f, cb.DebugGetBlendForSphere(CarBlendShape.REAR_LEFT, CarDamageLevel.MEDIUM), 3);
            Assert.Equal(0f, cb.DebugGetBlendForSphere(CarBlendShape.REAR, CarDamageLevel.HEAVY));

            // Then heavy, then light: three halves add up to 1.5 and are scaled to a third each.
            hit_rear(cb, 14500f);
            hit_rear(cb, 14500f);
            for (int i = 0; i < 5; ++i)
            {
                cb.DamageFixedUpdate();
            }
            foreach (CarDamageLevel level in new[] { CarDamageLevel.LIGHT, CarDamageLevel.MEDIUM, CarDamageLevel.HEAVY })
            {
                Assert.Equal(1f / 3f, cb.DebugGetBlendForSphere(CarBlendShape.REAR, level), 3);
            }

            cb.ResetDamage();
            Assert.Equal(0f, cb.DebugGetBlendForSphere(CarBlendShape.REAR, CarDamageLevel.LIGHT));
            CarBlender.SetDamageMode(PhysType.DamageMode.DM_DISABLED);
        }

        // In the paint kit's decal picker the bumpers step through the decal sets and wrap at
        // both ends.
        [Fact]
        public void DecalSetsWrap()
        {
            Boot.Start();
            Boot.Frames(30);
            Boot.Press(KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.Return);
            Boot.Frames(60);
            // The decals page, the first decal slot, its picker.
            Boot.Press(KeyCode.E, KeyCode.Return);
            PaintKitCarTextureBuilder pkb = PaintKitCarTextureBuilder.Instance;
            Assert.Equal(4, pkb.GetTotalDecalSets());
            Assert.Equal(0, pkb.GetCurrentDecalSet());

            Boot.Press(KeyCode.Q);
            Assert.Equal(3, pkb.GetCurrentDecalSet());
            Assert.Equal("4/4", pkb.GetDecalSetString());
            Boot.Press(KeyCode.E);
            Assert.Equal(0, pkb.GetCurrentDecalSet());
            Boot.Press(KeyCode.E, KeyCode.E);
            Assert.Equal(2, pkb.GetCurrentDecalSet());
        }
    }
}
