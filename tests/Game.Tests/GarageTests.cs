using System;
using System.Linq;
using DORNEMEX;
using DORNEMEX.Game;
using DORNEMEX.GameState;
using DORNEMEX.Utility.MemCard;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The career garage of the player's own team: parts, departments, the facility, the crews,
    /// bay work and the chassis, as the garage screens and the career runner call them.
    /// </summary>
    [Collection("Player")]
    public class GarageTests
    {
        private const LeagueType TRUCK = LeagueType.TRUCK;
        private const TeamDepartmentType ENGINE = TeamDepartmentType.TDT_ENGINE;

        private static ICareerProgress cp { get { return CareerPlay.Progress; } }

        private static int bay { get { return cp.GetPlayerBayIndex(TRUCK); } }

        private static int money { get { return CareerPlay.Player.GetMoney(); } }

        private static PurchasableCarPart cheapest_engine()
        {
            return cp.GetCarPartsToPurchaseByType(TRUCK, bay, ENGINE).OrderBy(p => p.purchaseCost).First();
        }

        private static CarPartDisplay part(CarPartId id)
        {
            return cp.GetAllCarParts(TRUCK, bay).First(p => p.id == id);
        }

        // From the start: in the hub's garage a catalog part is bought and fitted with keys.
        [Fact]
        public void APartIsBoughtAndFittedInTheGarageWithKeys()
        {
            string dir = Boot.Start();
            CareerPlay.StartFirstFullSeason();
            CareerPlay.Run(cp.NotifyPreSeasonComplete());
            CareerPlay.Player.AcceptIncentiveContract(cp.GetIncentiveOffer().easyIncentive.id, TRUCK);
            CareerPlay.Leave();

            Boot.Start(dir);
            Boot.Frames(30);
            Boot.Press(KeyCode.Return);
            CareerPlay.Until(() => CareerPlay.IsOpen("Career_Event"));
            int performance = cp.GetTotalPerformance(TRUCK, bay);
            Boot.Press(KeyCode.E);
            Assert.True(CareerPlay.IsOpen("Career_Garage"));
            Assert.Contains("+" + performance, CareerPlay.Shown());

            // Y opens the engine catalog; its best part of the current rank is selected first.
            Boot.Press(KeyCode.Y);
            Assert.True(CareerPlay.IsOpen("Career_PartCatalog"));
            Assert.Contains("Engine Catalog", CareerPlay.Shown());
            CarPartDisplay installed = cp.GetInstalledCarPart(TRUCK, bay, ENGINE);
            PurchasableCarPart on_offer = cp.GetCarPartsToPurchaseByType(TRUCK, bay, ENGINE)
                .Where(p => p.carPart.rank == installed.rank).OrderByDescending(p => p.carPart.performanceSkillMax).First();
            Boot.Press(KeyCode.Return);
            Assert.Contains("Are you sure you want to purchase <style=\"Accent\">" + on_offer.carPart.name, CareerPlay.Shown());

            // Purchase and Equip: paid for, owned and in the car, the garage shows the new total.
            int before = money;
            Boot.Press(KeyCode.Return);
            Assert.False(CareerPlay.IsOpen("Career_PartCatalog"));
            Assert.Equal(before - on_offer.purchaseCost, money);
            Assert.Equal(on_offer.carPart.id, cp.GetInstalledCarPart(TRUCK, bay, ENGINE).id);
            int now = cp.GetTotalPerformance(TRUCK, bay);
            Assert.Equal(performance - installed.performanceSkill + on_offer.carPart.performanceSkill, now);
            Assert.Contains("+" + now, CareerPlay.Shown());

            // The catalog again, one part fewer in the rank bought from: the bumpers go through
            // the ranks and back, Escape closes it.
            Boot.Press(KeyCode.Y, KeyCode.E, KeyCode.E, KeyCode.Q, KeyCode.Q, KeyCode.Escape);
            Assert.False(CareerPlay.IsOpen("Career_PartCatalog"));

            // Return opens the engine inventory, the part taken out first; X sells it.
            Boot.Press(KeyCode.Return);
            Assert.True(CareerPlay.IsOpen("Career_Inventory"));
            Assert.Contains("> " + installed.name + " (", CareerPlay.Shown());
            int price = cp.CalculatePartSellPrice(TRUCK, bay, installed.id);
            Boot.Press(KeyCode.X);
            Assert.Contains(string.Format("Are you sure you want to sell {0} for ${1:#,0}", installed.name, price), CareerPlay.Shown());
            before = money;
            Boot.Press(KeyCode.Return);
            Assert.Equal(before + price, money);
            Assert.DoesNotContain(cp.GetAllCarParts(TRUCK, bay), p => p.id == installed.id);
            Assert.DoesNotContain(installed.name + " (", CareerPlay.Shown());
        }

        /// <summary>The inventory's swap: the part in the department out, the chosen one in.</summary>
        private static void fit(CarPartId id)
        {
            CarPartDisplay installed = cp.GetInstalledCarPart(TRUCK, bay, ENGINE);
            cp.UninstallCarPart(TRUCK, bay, installed.id);
            cp.InstallCarPart(TRUCK, bay, ENGINE, id);
        }

        private static void race(int place)
        {
            cp.NotifyReadyToRace();
            CareerPlay.Race(place);
            CareerPlay.Run(cp.NotifyEventComplete());
        }

        // The parts rules: the catalog's prices (the sponsor's brand discounted), buying (paid
        // for, not fitted, only with the money), fitting (the performance follows the fitted
        // part), selling (half the price, scaled by condition), a race wearing the fitted parts
        // only, and repairing them for their price.
        [Fact]
        public void PartsAreBoughtFittedSoldWornAndRepairedForTheirPrices()
        {
            Boot.Start();
            CareerPlay.StartFirstFullSeason();
            CareerPlay.Run(cp.NotifyPreSeasonComplete());
            CareerPlay.Player.AcceptIncentiveContract(cp.GetIncentiveOffer().easyIncentive.id, TRUCK);

            // The sponsor's brand is discounted by its share, other brands are not.
            SponsorDisplay sponsor = cp.GetPlayerOwnedTeam(TRUCK).sponsor;
            PurchasableCarPart[] catalog = cp.GetCarPartsToPurchaseByType(TRUCK, bay, ENGINE);
            foreach (PurchasableCarPart p in catalog)
            {
                float discount = p.carPart.brand == sponsor.discountBrand ? sponsor.partDiscount : 0f;
                Assert.Equal(discount, p.discountPercentage);
                Assert.Equal(Mathf.FloorToInt((p.purchaseCost + p.savingsAmount) * discount), p.savingsAmount);
            }
            Assert.Contains(catalog, p => p.savingsAmount > 0);

            // Bought: paid for, owned, out of the catalog, not fitted.
            CarPartDisplay old_engine = cp.GetInstalledCarPart(TRUCK, bay, ENGINE);
            int performance = cp.GetTotalPerformance(TRUCK, bay);
            PurchasableCarPart bought = catalog.Where(p => p.purchaseCost < money).OrderBy(p => p.carPart.performanceSkill).Last();
            int before = money;
            cp.PurchaseCarPart(TRUCK, bay, bought.carPart.id);
            Assert.Equal(before - bought.purchaseCost, money);
            Assert.Equal(2, cp.GetCarPartsByType(TRUCK, bay, ENGINE).Length);
            Assert.DoesNotContain(cp.GetCarPartsToPurchaseByType(TRUCK, bay, ENGINE), p => p.carPart.id == bought.carPart.id);
            Assert.Equal(old_engine.id, cp.GetInstalledCarPart(TRUCK, bay, ENGINE).id);
            Assert.Equal(performance, cp.GetTotalPerformance(TRUCK, bay));

            // Fitted: the performance is the new part's.
            fit(bought.carPart.id);
            Assert.Equal(bought.carPart.id, cp.GetInstalledCarPart(TRUCK, bay, ENGINE).id);
            Assert.Equal(performance - old_engine.performanceSkill + bought.carPart.performanceSkill, cp.GetTotalPerformance(TRUCK, bay));
            InstallableCarPart[] installable = cp.GetInstallableCarParts(TRUCK, bay, ENGINE);
            Assert.Single(installable, p => p.isInstalled);
            Assert.Equal(bought.carPart.id, installable.Single(p => p.isInstalled).carPart.id);

            // A race wears what is fitted, not the spare engine.
            CarPartDisplay[] fitted = cp.GetInstalledCarParts(TRUCK, bay).Where(p => p != null).ToArray();
            race(2);
            foreach (CarPartDisplay p in fitted)
            {
                Assert.True(part(p.id).condition < p.condition, p.name + " not worn");
            }
            Assert.Equal(old_engine.condition, part(old_engine.id).condition);
            Assert.Equal(CarPartConditionStatus.CPCS_EXCELLENT, part(old_engine.id).conditionStatus);

            // Sold: a new part for half its price; a worn one for less, by its condition.
            int price = cp.CalculatePartSellPrice(TRUCK, bay, old_engine.id);
            before = money;
            cp.SellCarPart(TRUCK, bay, old_engine.id);
            Assert.Equal(before + price, money);
            Assert.DoesNotContain(cp.GetAllCarParts(TRUCK, bay), p => p.id == old_engine.id);
            Assert.Contains(cp.GetCarPartsToPurchaseByType(TRUCK, bay, ENGINE), p => p.carPart.id == old_engine.id);
            CarPartDisplay worn = part(bought.carPart.id);
            int full_price = bought.purchaseCost + bought.savingsAmount;
            Assert.Equal(full_price / 2 * worn.condition / worn.conditionMax, cp.CalculatePartSellPrice(TRUCK, bay, worn.id));

            // Repaired: back to full condition for the repair price.
            int repair = cp.CalcRepairCost(TRUCK, bay, worn.id);
            Assert.True(repair > 0);
            before = money;
            cp.RepairCarPart(TRUCK, bay, ENGINE);
            Assert.Equal(before - repair, money);
            Assert.Equal(worn.conditionMax, part(worn.id).condition);
            Assert.Equal(0, cp.CalcRepairCost(TRUCK, bay, worn.id));

            // Without the money nothing is bought or repaired; a repair needs just its price.
            CarPartDisplay tires = cp.GetInstalledCarPart(TRUCK, bay, TeamDepartmentType.TDT_TIRES);
            repair = cp.CalcRepairCost(TRUCK, bay, tires.id);
            ((ICareerPlayerStateController)CareerPlay.Player).RemoveMoney(money - repair);
            cp.PurchaseCarPart(TRUCK, bay, cheapest_engine().carPart.id);
            Assert.Single(cp.GetCarPartsByType(TRUCK, bay, ENGINE));
            Assert.Equal(repair, money);
            cp.RepairCarPart(TRUCK, bay, TeamDepartmentType.TDT_TIRES);
            Assert.Equal(0, money);
            Assert.Equal(tires.conditionMax, part(tires.id).condition);
        }

        // The team's facility is bought with it at the post season (the team's price plus the
        // first facility level), with the chassis chosen there, which the next race is run on;
        // the league's top facility level and department level cost nothing more.
        [Fact]
        public void TheFacilityAndTheChassisAreBoughtWithTheTeamAndTheChassisIsRacedNext()
        {
            Boot.Start();
            CareerPlay.Activate();
            CareerPlay.RaceTheIntro(0);
            int before = money;
            SponsorDisplay sponsor = cp.GetAvailableSponsors(TRUCK)[0];
            TeamChassisType chassis = cp.GetAllInitialPurchaseableChassis(TRUCK)[0].type;
            Assert.True(cp.GetAllInitialPurchaseableChassis(TRUCK).Length > 1);
            CareerPlay.PlanAndStartNewSeason(chassis);

            int facility_cost = cp.GetInitialFacilityUgradeCost(TRUCK);
            Assert.True(facility_cost > 0);
            Assert.Equal(before + sponsor.signingBonus - cp.GetPlayerOwnedTeamCost(TRUCK) - facility_cost, money);
            FacilityDisplay facility = cp.GetFacility(TRUCK);
            Assert.Equal(1, facility.facilityLevel);
            Assert.Equal(facility.facilityLevelMax, facility.facilityLevel);
            Assert.True(cp.GetCarPartCountMax(TRUCK, bay) > 0);

            // The bay builds the chassis bought, and the race is run on it.
            ChassisDisplay[] all_chassis = cp.GetAllChassis(TRUCK, bay);
            Assert.Single(all_chassis);
            Assert.Equal(chassis, all_chassis[0].type);
            Assert.DoesNotContain(cp.GetAllPurchaseableChassis(TRUCK, bay), c => c.type == chassis);
            CareerPlay.Run(cp.NotifyPreSeasonComplete());
            CareerPlay.Player.AcceptIncentiveContract(cp.GetIncentiveOffer().easyIncentive.id, TRUCK);
            cp.NotifyReadyToRace();
            cp.UpdateChassisForRace();
            Assert.Equal(chassis, cp.GetRaceChassis());
            CareerPlay.Race(1);
            RaceResultDisplay result = cp.GetRaceResultDisplay();
            Assert.Equal(chassis, result.chassisBeforeRace.type);
            Assert.Equal(chassis, result.chassisAfterRace.type);

            // At the league's top level: no further facility level, chassis or cost.
            before = money;
            Assert.Equal(0, cp.GetFacilityUpgradeCost(TRUCK));
            cp.UpgradeFacility(TRUCK, bay, cp.GetAllPurchaseableChassis(TRUCK, bay)[0].type);
            Assert.Equal(1, cp.GetFacility(TRUCK).facilityLevel);
            Assert.Equal(1, cp.GetChassisCount(TRUCK, bay));
            Assert.Equal(before, money);

            // The departments' one level: its quality cap, nothing to pay.
            int[] costs = cp.GetUpgradeDepartmentCostTable(TRUCK);
            int[] caps = cp.GetDepartmentQualityMaxTable(TRUCK);
            DepartmentDisplay engine = cp.GetDepartment(TRUCK, bay, ENGINE);
            Assert.Equal(caps[engine.level], engine.chassisQualityMax);
            cp.UpgradeDepartment(TRUCK, bay, ENGINE, costs.Length - 1);
            Assert.Equal(caps[costs.Length - 1], cp.GetDepartmentQualityMax(TRUCK, bay, ENGINE));
            Assert.Equal(before - costs.Skip(engine.level + 1).Sum(), money);
        }

        // The crews: a part's crew is hired with the part and put to work when it is fitted, its
        // training costs the table's price and adds to the chassis; the pit crew's training too,
        // only with the money; the bay's work runs once per race.
        [Fact]
        public void CrewsAreHiredFittedAndTrainedAndTheBayWorksOncePerRace()
        {
            Boot.Start();
            CareerPlay.StartFirstFullSeason();

            // Hired: the part's price; put to work: fitted.
            PurchasableCarPart hire = cheapest_engine();
            int before = money;
            cp.PurchaseCarPart(TRUCK, bay, hire.carPart.id);
            Assert.Equal(before - hire.purchaseCost, money);
            int engine_stat = cp.GetAllChassis(TRUCK, bay)[0].engineBonusCurrent;
            int old_skill = cp.GetInstalledCarPart(TRUCK, bay, ENGINE).performanceSkill;
            fit(hire.carPart.id);
            Assert.Equal(engine_stat - old_skill + hire.carPart.performanceSkill, cp.GetAllChassis(TRUCK, bay)[0].engineBonusCurrent);
            engine_stat = cp.GetAllChassis(TRUCK, bay)[0].engineBonusCurrent;

            // Trained two levels: both levels' prices, the skill on the chassis.
            int cost = cp.GetEmployeeTrainingCost(TRUCK, bay, hire.carPart.id, ENGINE, 2);
            Assert.True(cp.GetEmployeeTrainingCost(TRUCK, bay, hire.carPart.id, ENGINE, 1) < cost);
            before = money;
            cp.TrainEmployee(TRUCK, bay, hire.carPart.id, ENGINE, 2);
            Assert.Equal(before - cost, money);
            Assert.True(cp.GetAllChassis(TRUCK, bay)[0].engineBonusCurrent > engine_stat);
            Assert.Equal(0, cp.GetEmployeeTrainingCost(TRUCK, bay, hire.carPart.id, ENGINE, 2));

            // The pit crew: a level of speed for its price, and none without the money.
            PitCrewDisplay crew = cp.GetPitCrew(TRUCK, bay);
            cost = cp.GetPitCrewTrainingCost(TRUCK, bay, PitCrewSkillType.Speed, crew.speedLevel + 1);
            before = money;
            cp.TrainPitCrew(TRUCK, bay, PitCrewSkillType.Speed, crew.speedLevel + 1);
            Assert.Equal(before - cost, money);
            Assert.Equal(crew.speedLevel + 1, cp.GetPitCrew(TRUCK, bay).speedLevel);
            Assert.True(cp.GetPitCrew(TRUCK, bay).speedSkill > crew.speedSkill);
            ((ICareerPlayerStateController)CareerPlay.Player).RemoveMoney(money);
            cp.TrainPitCrew(TRUCK, bay, PitCrewSkillType.Accuracy, crew.accuracyLevel + 1);
            Assert.Equal(crew.accuracyLevel, cp.GetPitCrew(TRUCK, bay).accuracyLevel);

            // The bay's work: the fitted parts are worked on once, then again after the race.
            Assert.True(cp.WorkCanBeStarted(TRUCK, bay));
            Assert.False(cp.HasDoneSomeWork(TRUCK, bay));
            cp.DoBayWork(TRUCK, bay);
            Assert.False(cp.WorkCanBeStarted(TRUCK, bay));
            Assert.True(cp.HasDoneSomeWork(TRUCK, bay));
            BayWorkPlanDisplay plan = cp.GetCurrentBayWorkPlan(TRUCK, bay);
            Assert.True(plan.chassisWorkPlans[0].engineCarPart.workComplete);
            Assert.DoesNotContain(plan.uninstalledCarParts, p => p.workComplete);
            CareerPlay.Run(cp.NotifyPreSeasonComplete());
            CareerPlay.Player.AcceptIncentiveContract(cp.GetIncentiveOffer().easyIncentive.id, TRUCK);
            race(0);
            Assert.True(cp.WorkCanBeStarted(TRUCK, bay));
            Assert.False(cp.HasDoneSomeWork(TRUCK, bay));
        }

        // The garage is saved with the career: after a new start the parts (their condition and
        // which is fitted), the crews' training, the pit crew and the money are as they were.
        [Fact]
        public void TheGarageSurvivesASaveAndANewStart()
        {
            string dir = Boot.Start();
            CareerPlay.StartFirstFullSeason();
            CareerPlay.Run(cp.NotifyPreSeasonComplete());
            CareerPlay.Player.AcceptIncentiveContract(cp.GetIncentiveOffer().easyIncentive.id, TRUCK);
            PurchasableCarPart bought = cheapest_engine();
            cp.PurchaseCarPart(TRUCK, bay, bought.carPart.id);
            fit(bought.carPart.id);
            cp.TrainEmployee(TRUCK, bay, bought.carPart.id, ENGINE, 1);
            cp.TrainPitCrew(TRUCK, bay, PitCrewSkillType.Accuracy, 1);
            race(1);
            cp.DoBayWork(TRUCK, bay);
            CarPartDisplay[] parts = cp.GetAllCarParts(TRUCK, bay);
            int[] fitted = cp.GetInstalledCarParts(TRUCK, bay).Where(p => p != null).Select(p => p.id.value).ToArray();
            int performance = cp.GetTotalPerformance(TRUCK, bay);
            int engine_stat = cp.GetAllChassis(TRUCK, bay)[0].engineBonusCurrent;
            int training = cp.GetEmployeeTrainingCost(TRUCK, bay, bought.carPart.id, ENGINE, 2);
            int saved_money = money;
            CareerPlay.Leave();

            Boot.Start(dir);
            CareerPlay.Activate();
            Assert.Equal(saved_money, money);
            CarPartDisplay[] loaded = cp.GetAllCarParts(TRUCK, bay);
            Assert.Equal(parts.Select(p => p.id.value + ":" + p.condition + ":" + p.workComplete), loaded.Select(p => p.id.value + ":" + p.condition + ":" + p.workComplete));
            Assert.Equal(fitted, cp.GetInstalledCarParts(TRUCK, bay).Where(p => p != null).Select(p => p.id.value).ToArray());
            Assert.Equal(performance, cp.GetTotalPerformance(TRUCK, bay));
            Assert.Equal(engine_stat, cp.GetAllChassis(TRUCK, bay)[0].engineBonusCurrent);
            Assert.Equal(training, cp.GetEmployeeTrainingCost(TRUCK, bay, bought.carPart.id, ENGINE, 2));
            Assert.Equal(1, cp.GetPitCrew(TRUCK, bay).accuracyLevel);
            Assert.False(cp.WorkCanBeStarted(TRUCK, bay));
        }
    }
}
