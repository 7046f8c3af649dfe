/*
 * Plain data holders that the UI reads. Each constructor copies the fields it needs from a game
 * model object, such as a team, sponsor, car part, chassis, facility, incentive or hot seat, so
 * later changes to those fields are not shown until a new display is built. Nested displays are
 * built top-down: FacilityDisplay creates a BayDisplay for each bay, and each bay in turn creates
 * chassis, car part, department and pit crew displays. The parameterless constructors leave every
 * field at its default so callers can fill them by hand. A few members compute their value on each
 * read, such as part icons, brand names and the fixed relationship thresholds.
 */
using UnityEngine;
using DORNEMEX;
using DORNEMEX.Utility;
using DORNEMEX.Types;
using System;
using System.Collections.Generic;
using DORNEMEX.Game;

namespace DORNEMEX.GameState
{
    /// <summary>
    /// Describes a hot seat: the driver being replaced supplies the car number text and image, and
    /// that persona's default car appearance becomes the car to drive.
    /// </summary>
    public class HotSeatDisplay
    {
        public HotSeatId id;
        public int finishPosRequired;
        public int payout;
        public string carNumber;
        public Sprite carNumberImg;
        public CarAppearanceId carToDrive;
        public TeamDisplay team;

        
        /// <summary>
        /// Leaves all fields at their defaults for callers to fill.
        /// </summary>
        public HotSeatDisplay()
        {
        }

        public HotSeatDisplay(IHotSeat hot_seat, TeamDisplay _team)
        {
            carNumber = hot_seat.personaToReplace.carNumberString;
            carNumberImg = PersonaAssetWarehouse.GetCarNumberImage( hot_seat.personaToReplace );

            finishPosRequired = hot_seat.finishPosRequired;
            id = hot_seat.id;
            payout = hot_seat.payout;
            team = _team;
            carToDrive = CarAppearanceManager.GetDefaultCarAppearanceForPersona(hot_seat.personaToReplace.id);
        }        
    };

    /// <summary>
    /// Snapshot of a team for display. It implements ITeamDisplay so it can be held wherever a team
    /// display interface is accepted, as in TeamContractDisplay.
    /// </summary>
    public class TeamDisplay : ITeamDisplay
    {
        public TeamDisplay()
        {
        }

        public TeamDisplay(ITeamInfo team, SponsorDisplay _sponsor)
        {
            id = team.id;
            teamName = team.teamName;
            teamLogo = team.logo;
            league = team.league;

            // The league logo is fetched from the league manager singleton for the team's league;
            // it is not stored on the team.
            leagueLogo = InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetLeagueInfo(team.league).logo;
            unlockFinishPosition = team.unlockFinishPos;

            ranking = team.ranking;

            incentiveRating = team.incentiveRating;

            payout = team.salaryPerRace;

            members = convert_to_ipersona_list(team.members);
            // This constructor always leaves the manufacturer logo null.
            manufacturerLogo = null;
            // Empty when there is no sponsor or the team races in the DIRT league; otherwise it is
            // the display name of the sponsor's car model.
            manufacturerName = (_sponsor == null || team.league == LeagueType.DIRT ) ? string.Empty : CareerProgressUtil.GetCarModelDisplayName(_sponsor.model);
            description = team.description;

            reputationReq = team.reputationReq;
            noRivalsOnTeamReq = team.noRivalsOnTeamReq;
            // Read from the team's inviteFriendReq value under a different property name.
            friendInviteReq = team.inviteFriendReq;
            
            sponsor = _sponsor;
        }

        public TeamId id { get; set; }

        public string teamName { get; set; }

        public Sprite teamLogo { get; set; }

        public LeagueType league { get; set; }

        public Sprite leagueLogo { get; set; }

        public int unlockFinishPosition { get; set; }

        public int reputationReq { get; set; }
        public bool noRivalsOnTeamReq { get; set; }
        public int friendInviteReq { get; set; }

        public int ranking { get; set; }

        public int incentiveRating { get; set; }

        public int payout { get; set; }

        public List<IPersona> members { get; set; }
        public Sprite manufacturerLogo { get; set;}

        public string manufacturerName { get; set; }

        public string description { get; set; }

        /// <summary>
        /// Always false for this class, whatever team it was built from.
        /// </summary>
        public bool isPlayerOwned
        {
            get
            {
                return false;
            }
        }

        public SponsorDisplay sponsor { get; set; }

        /// <summary>
        /// Builds a new list holding the same Persona objects, typed as IPersona and sized up front
        /// to the source count.
        /// </summary>
        private List<IPersona> convert_to_ipersona_list(List<Persona> personas)
        {
            List<IPersona> ipersonas = new List<IPersona>(personas.Count);

            personas.ForEach(p => { ipersonas.Add(p); } );

            return ipersonas;
        }
    };

    /// <summary>
    /// Pairs a team with which of its unlock requirements are met. Each met flag matches a
    /// requirement on TeamDisplay: finish position, reputation, no rivals on the team, and friend
    /// invites.
    /// </summary>
    public class TeamStatusDisplay
    {
        public TeamDisplay team;

        public bool metPosReq;
        public bool metRepReq;
        public bool metNoRivalsReq;
        public bool metInviteReq;
        
        public bool isCurrentTeam;
        public bool isSpecialInviteTeam;
    };


    /// <summary>
    /// Holds the team through the ITeamDisplay interface, so any implementation of it can be placed
    /// here.
    /// </summary>
    public class TeamContractDisplay
    {
        public ITeamDisplay team;
        public bool is_special_invite;
    };

    /// <summary>
    /// Pairs a team with the persona through whom the invite arrives.
    /// </summary>
    public class TeamInviteDisplay
    {
        public TeamDisplay team;
        public IPersona invitePersona;
    };

    /// <summary>
    /// Display copy of an incentive: its race count, races completed so far, per-goal progress and
    /// payout.
    /// </summary>
    public class IncentiveDisplay
    {
        public IncentiveId id;
        public int numberOfRaces;
        public int numberOfRacesCompleted;

        public IncentiveGoalDisplay[] goals;

        public long payout;

        public IncentiveDisplay()
        {
            
        }
        /// <summary>
        /// Builds one goal display per goal, in the same order, so goals[i] describes
        /// incentive.goals[i].
        /// </summary>
        public IncentiveDisplay(Incentive incentive)
        {
            id = incentive.id;
            numberOfRaces = incentive.races;
            numberOfRacesCompleted = incentive.racesCompleted;

            goals = new IncentiveGoalDisplay[incentive.goals.Count];
            for(int i = 0; i < incentive.goals.Count; i++)
            {
                goals[i] = new IncentiveGoalDisplay(incentive.goals[i]);
            }

            payout = incentive.payout;
        }
    };

    /// <summary>
    /// One goal of an incentive, with its success count and a per-race history of results.
    /// </summary>
    public class IncentiveGoalDisplay
    {
        public int numberOfRaces;
        public int successes;
        public bool[] performanceHistory;

        public string goalDescription;

        public IncentiveGoalDisplay()
        {
        }

        public IncentiveGoalDisplay(IncentiveGoal g)
        {
            numberOfRaces = g.races;
            successes = g.successes;
            goalDescription = g.goal.goalName;

            // The history is copied into a new array of the same length, so later writes to the
            // source history do not change this display.
            performanceHistory = new bool[g.performanceHistory.Length];
            Array.Copy(g.performanceHistory, performanceHistory, g.performanceHistory.Length);
        }
    };

    /// <summary>
    /// Pairs a goal's state at the start (initialGoal) with its current state.
    /// </summary>
    public class IncentiveGoalDisplayDelta
    {
        public IncentiveGoalDisplay initialGoal;
        public IncentiveGoalDisplay currentGoal;
    };

    /// <summary>
    /// Result of an incentive. Progress is given as initial and current races-completed counts
    /// against numberOfRaces, together with money and fan totals before and after.
    /// </summary>
    public class IncentiveResultDisplay
    {
        public IncentiveId id;

        public IncentiveGoalDisplayDelta[] goals;

        public int payout;

        public int initialNumberOfRacesCompleted;

        public int currentNumberOfRacesCompleted;

        public int numberOfRaces;

        public bool complete;

        public bool success;   // True means incentive beat, false if lost.

        public Sprite teamLogo;

        public long moneyStart;
        public long moneyFinish;
        public int fanStart;
        public int fanFinish;
    };

    /// <summary>
    /// Outcome of a simulated race: the league, the season event and the winner's number, number
    /// image and name.
    /// </summary>
    public class SimResultDisplay
    {
        public ILeagueInfo league;

        public SeasonEvent seasonEvent;

        public string winnerNumber;
        public Sprite winnerNumberImg;
        public string winnerName;
    };

    /// <summary>
    /// Before-and-after figures for one race: money, fans, the chassis state, the finish position
    /// and the damage state.
    /// </summary>
    public class RaceResultDisplay
    {
        public int moneyStart;
        public int moneyFinish;
        public int fanStart;
        public int fanFinish;

        public int finishPos;
        public IEventInfo eventInfo;
        public ChassisDisplay chassisBeforeRace;
        public ChassisDisplay chassisAfterRace;
        public ReturnDamageState returnDamageState;

        /// <summary>
        /// Finish minus start, so it is negative when money fell. Example: 1000 to 1500 gives 500.
        /// </summary>
        public int moneyGained()
        {
            return moneyFinish - moneyStart;
        }

        /// <summary>
        /// Same rule for fans: 300 to 250 gives -50.
        /// </summary>
        public int fansGained()
        {
            return fanFinish - fanStart;
        }
    };

    /// <summary>
    /// Whether an offer exists for a given week number.
    /// </summary>
    public class OfferDisplay
    {
        public int weekNumber;
        public bool hasOffer;
    };

    /// <summary>
    /// Everything shown for a hot seat offer. After a race, the finish result, success flag and
    /// before-and-after money and fan totals are filled as well.
    /// </summary>
    public class HotSeatOfferDisplay
    {
        public Sprite teamLogo;
        public int teamRating;
        public string teamName;
        public ILeagueInfo leagueInfo;
        public IEventInfo eventInfo;
        public string trackName;
        public string carNumber;
        public int finishPosGoal;
        public int payout;
        public HotSeatOfferType offerType;
        public int finishResult;
        public bool success;    // If the display is after the completion of a race, this marks if it is a successful result or not.
        public DayOfWeek weekDay;
        public long moneyStart;
        public long moneyFinish;
        public int fanStart;
        public int fanFinish;
    };

    /// <summary>
    /// The three incentive tiers offered by a team, plus standings positions used to decide whether
    /// the payout can be upgraded.
    /// </summary>
    public class IncentiveOfferDisplay
    {
        public IncentiveDisplay easyIncentive;
        public IncentiveDisplay mediumIncentive;
        public IncentiveDisplay hardIncentive;
        public Sprite teamLogo;
        public bool canUpgradePayout;
        public int currentStandingsPos;
        public int nextUpgradeStandingsPos;
    };

    /// <summary>
    /// Relationship with one driver, with a score placed on the fixed scale below.
    /// </summary>
    public class RelationDisplay
    {
        public PersonaId personaId;
        public Sprite headShot;
        public string carNumber;
        public Sprite carNumberImg;
        public string driverName;
        public string driverLastName;
        public int score;

        /// <summary>
        /// The scale is the same for every instance: scores run from -140 to 140 around a base of
        /// 0. Example: 110 lies beyond friendlyThreshold 100, 50 lies beyond
        /// pleasantLevel1Threshold 20, and -110 lies beyond madThreshold -100.
        /// </summary>
        public int maxAnger { get { return -140; } }
        public int baseScore { get { return 0; } }
        public int madThreshold { get { return -100; } }
        public int maxFriendly { get { return 140; } }
        public int friendlyThreshold { get { return 100; } }
        public int pleasantLevel1Threshold { get { return 20; } }
        public int angryLevel1Threshold { get { return -20; } }
    };

    /// <summary>
    /// A driver's response, tagged as neutral, friend or rival, with a level.
    /// </summary>
    public class ResponseDisplay
    {
        public enum Status
        {
            NEUTRAL,
            FRIEND,
            RIVAL
        };

        public PersonaId personaId;
        public Status relationshipStatus;
        public int level;
    };

    /// <summary>
    /// Part values for one chassis. The constructors fill only type, name, needsRepairs and the
    /// BonusCurrent fields. The max, current, condition-status, image and BonusPrevious fields are
    /// left for callers to set.
    /// </summary>
    public class ChassisDisplay
    {
        public TeamChassisType type;
        public string name;

        public int engineMax;
        public int engineCurrent;
        public CarPartConditionStatus engineConditionStatus;

        public int chassisMax;
        public int chassisCurrent;
        public CarPartConditionStatus chassisConditionStatus;

        public int suspensionMax;
        public int suspensionCurrent;
        public CarPartConditionStatus suspensionConditionStatus;

        public int tiresMax;
        public int tiresCurrent;
        public CarPartConditionStatus tiresConditionStatus;

        public int wingsMax;
        public int wingsCurrent;
        public CarPartConditionStatus wingsConditionStatus;

        public Sprite chassisImage;

        public int engineBonusCurrent;
        public int engineBonusPrevious;

        public int chassisBonusCurrent;
        public int chassisBonusPrevious;

        public int suspensionBonusCurrent;
        public int suspensionBonusPrevious;

        public int tiresBonusCurrent;
        public int tiresBonusPrevious;

        public int wingsBonusCurrent;
        public int wingsBonusPrevious;

        // I'm putting needsRepairs on the chassis since that most closely corrolates
        // with what is being represented on the car - As opposed to the work plan, which
        // has it's own needsRepair flags per chassis.
        public bool needsRepairs;

        public ChassisDisplay()
        {
        }

        public ChassisDisplay(TeamChassis chassis)
        {
            init(chassis);
        }

        /// <summary>
        /// First copies the base values, then overwrites each bonus with the adjusted value minus
        /// the base value. Example: a base engine of 50 and an adjusted engine of 55 give
        /// engineBonusCurrent 5; a lower adjusted value gives a negative bonus.
        /// </summary>
        public ChassisDisplay(TeamChassis chassis, TeamChassis adjusted_chassis)
        {
            init(chassis);
            chassisBonusCurrent = adjusted_chassis.chassis - chassis.chassis;
            engineBonusCurrent = adjusted_chassis.engine - chassis.engine;
            suspensionBonusCurrent = adjusted_chassis.suspension - chassis.suspension;
            tiresBonusCurrent = adjusted_chassis.tires - chassis.tires;
            wingsBonusCurrent = adjusted_chassis.wings - chassis.wings;
        }

        /// <summary>
        /// Stores the chassis's raw part values in the BonusCurrent fields. With the
        /// single-argument constructor, those fields keep these raw values.
        /// </summary>
        private void init(TeamChassis c)
        {
            type = c.type;
            engineBonusCurrent = c.engine;
            chassisBonusCurrent = c.chassis;
            suspensionBonusCurrent = c.suspension;
            tiresBonusCurrent = c.tires;
            wingsBonusCurrent = c.wings;
            name = c.name;
            needsRepairs = c.needsRepairs;
        }
        
    };

    /// <summary>
    /// Display copy of a single car part: its skill, durability, repair rate, condition, rank and
    /// brand, each with a maximum.
    /// </summary>
    public class CarPartDisplay
    {
        private CarPartId car_part_id;
        public CarPartId id { get { return car_part_id; } set { car_part_id = value; } }

        private Sprite car_part_icon;
        /// <summary>
        /// Chosen from partType on every read. Any department type other than the five listed gives
        /// null.
        /// </summary>
        public Sprite icon
        {
            get
            {
                switch(partType)
                {
                    case TeamDepartmentType.TDT_ENGINE:
                        return MachStyleSupplier.carEngineSprite;
                    case TeamDepartmentType.TDT_CHASSIS:
                        return MachStyleSupplier.carChassisSprite;
                    case TeamDepartmentType.TDT_SUSPENSION:
                        return MachStyleSupplier.carSuspensionSprite;
                    case TeamDepartmentType.TDT_TIRES:
                        return MachStyleSupplier.carTireSprite;
                    case TeamDepartmentType.TDT_WINGS:
                        return MachStyleSupplier.carWingsSprite;
                    default:
                        return null;
                }
            }
        }
        public string name;
        public TeamDepartmentType partType;

        public int performanceSkill;
        public int performanceSkillMax;

        public int durability;
        public int durabilityMax;

        public int repairRate;           //Sync with DORNEMEX CarPart class
        public int repairRateMax;

        public int condition;
        public int conditionMax;
        public CarPartConditionStatus conditionStatus;

        public int rank;

        public bool workComplete;

        public CarPartBrand brand;
        /// <summary>
        /// Brand name and logo are looked up in TeamDataLibrary on each read, so they follow the
        /// current brand value.
        /// </summary>
        public string brandName { get { return TeamDataLibrary.GetBrandName(brand); } }
        public Sprite brandLogo { get { return TeamDataLibrary.GetBrandLogo(brand); } }

        public CarPartDisplay()
        {
        }

        /// <summary>
        /// Copies the part's values once. workComplete is not set here and stays false.
        /// </summary>
        public CarPartDisplay(CarPart car_part)
        {
            id = car_part.id;
            name = car_part.GetName();
            partType = car_part.GetPartType();
            performanceSkill = car_part.GetPerformanceSkill();
            performanceSkillMax = car_part.GetMaxPerformanceSkill();
            durability = car_part.GetDurability();
            durabilityMax = car_part.GetDurabilityMax();
            repairRate = car_part.GetRepairRate();
            // The maximum repair rate is fixed at 5 instead of being read from the part.
            repairRateMax = 5;
            condition = car_part.condition;
            conditionMax = car_part.GetConditionMax();
            conditionStatus = car_part.GetCarPartConditionStatus();
            rank = car_part.GetRank();
            brand = car_part.GetBrand();
        }
    };

    /// <summary>
    /// A part offered for sale, with its cost, the amount saved and the discount applied.
    /// </summary>
    public class PurchasableCarPart
    {
        public CarPartDisplay carPart;
        public int purchaseCost;
        public int savingsAmount;
        public float discountPercentage;
    };

    /// <summary>
    /// A part together with whether it is installed and which chassis and department it belongs to.
    /// </summary>
    public class InstallableCarPart
    {
        public CarPartDisplay carPart;
        public bool isInstalled;
        public TeamChassisType chassis;
        public TeamDepartmentType department;
    };

    /// <summary>
    /// Pit crew accuracy and speed, each as a skill value and a level, copied from the team's pit
    /// crew.
    /// </summary>
    public class PitCrewDisplay
    {
        public int accuracySkill;
        public int accuracyLevel;
        public int speedSkill;
        public int speedLevel;

        public PitCrewDisplay()
        {
        }

        public PitCrewDisplay(TeamPitCrew pit_crew)
        {
            accuracySkill = pit_crew.accuracySkill;
            accuracyLevel = pit_crew.accuracyLevel;
            speedSkill = pit_crew.speedSkill;
            speedLevel = pit_crew.speedLevel;
        }
    };

    /// <summary>
    /// Work plan for one chassis slot, with one part display per department and the department
    /// currently selected.
    /// </summary>
    public class ChassisWorkPlanDisplay
    {
        public int slotIdx;
        public ChassisDisplay chassis;
        public CarPartDisplay engineCarPart;
        public CarPartDisplay chassisCarPart;
        public CarPartDisplay suspensionCarPart;
        public CarPartDisplay tiresCarPart;
        public CarPartDisplay wingsCarPart;
        public TeamDepartmentType selectedType;
    };

    /// <summary>
    /// A bay's chassis work plans plus the parts not installed on any chassis.
    /// </summary>
    public class BayWorkPlanDisplay
    {
        public ChassisWorkPlanDisplay[] chassisWorkPlans;
        public CarPartDisplay[] uninstalledCarParts;
    };

    /// <summary>
    /// Facility bays with the facility's limits and levels.
    /// </summary>
    public class FacilityDisplay
    {
        public BayDisplay[] bays;
        public int bayCountMax;
        public int facilityLevel;
        public int facilityLevelMax;

        public FacilityDisplay()
        {
        }

        /// <summary>
        /// Creates one BayDisplay per bay returned by GetBays, in the same order, then copies the
        /// maximum bay count and the facility levels.
        /// </summary>
        public FacilityDisplay(TeamFacility facility)
        {
            TeamBay[] teamBays = facility.GetBays();
            bays = new BayDisplay[teamBays.Length];
            for (int i = 0; i < teamBays.Length; ++i)
            {
                bays[i] = new BayDisplay(teamBays[i]);
            }

            bayCountMax = facility.GetBayCountMax();
            facilityLevel = facility.GetFacilityLevel();
            facilityLevelMax = facility.GetFacilityLevelMax();
        }
    };

    /// <summary>
    /// Contents of one bay: departments, parts, chassis, pit crew and capacity limits.
    /// </summary>
    public class BayDisplay
    {
        public DepartmentDisplay[] departments;
        public CarPartDisplay[] carParts;
        public ChassisDisplay[] allChassis;
        public PitCrewDisplay pitCrew;
        public int carPartCountMax;
        public int chassisCountMax;

        public BayDisplay()
        {
        }

        /// <summary>
        /// Builds chassis, part and department displays from the bay, one per source entry in the
        /// same order, plus a pit crew display. carPartCountMax is not set and stays 0.
        /// </summary>
        public BayDisplay(TeamBay bay)
        {
            TeamChassis[] bay_chassis = bay.GetAllChassis();
            allChassis = new ChassisDisplay[bay_chassis.Length];
            for (int i = 0; i < bay.GetAllChassis().Length; ++i)
            {
                allChassis[i] = new ChassisDisplay(bay_chassis[i]);
            }
           
            carParts = new CarPartDisplay[bay.parts.Length];
            for (int i = 0; i < bay.parts.Length; ++i)
            {
                carParts[i] = new CarPartDisplay(bay.parts[i]);
            }

            departments = new DepartmentDisplay[bay.departments.Length];
            for (int i = 0; i < bay.departments.Length; ++i)
            {
                departments[i] = new DepartmentDisplay(bay.departments[i]);
            }

            pitCrew = new PitCrewDisplay(bay.pitCrew);

            // not sure how these work - we don't use them in the presentable display as is. pulled from other values
            // that existed in the current garage screen.
            chassisCountMax = 1;
        }
    };

    /// <summary>
    /// Department copy: its type, name, description, maximum chassis quality and level.
    /// </summary>
    public class DepartmentDisplay
    {
        public TeamDepartmentType departmentType;
        public string name;
        public string description;
        public int chassisQualityMax;
        public int level;

        public DepartmentDisplay()
        {
        }

        public DepartmentDisplay(TeamDepartment department)
        {
            departmentType = department.type;
            name = department.name;
            description = department.description;
            chassisQualityMax = department.chassisQualityMax;
            level = department.level;
        }
    };

    /// <summary>
    /// Display copy of a sponsor: payouts, requirements, car model, paint kit logo slot and part
    /// discount.
    /// </summary>
    public class SponsorDisplay
    {
        public SponsorId id;
        public string name;
        public Sprite logo;
        public int racePayout;
        public int signingBonus;

        public string description;

        public int rank;

		public int standingsPosRequirement;
        public int fanCountRequirement;
        public int alignmentRequirement;

        public CarManager.CarModel model;
        public int paintKitSponsorLogoIdx;
        public int showcaseNextSeriesPosRequirement;
        public ShowcaseHeatRequirement showcaseCurrentSeriesHeatRequirement;

        public CarPartBrand discountBrand;
        public Sprite discountBrandLogo;
        public string discountBrandName;
        public float partDiscount;

        public SponsorDisplay()
        {
        }

        /// <summary>
        /// The logo is passed in rather than read from the sponsor. The showcase position and heat
        /// requirements come from the sponsor's rank through ShowcaseManager. The discount brand's
        /// logo and name are looked up once here and stored, unlike CarPartDisplay, which looks
        /// them up on each read.
        /// </summary>
        public SponsorDisplay(ISponsorInfo sponsor, Sprite _logo)
        {
            id = sponsor.id;
            name = sponsor.sponsorName;
            logo = _logo;
            racePayout = sponsor.perRacePayout;
            signingBonus = sponsor.signingBonus;
            description = sponsor.description;
            rank = sponsor.rank;
			standingsPosRequirement = sponsor.posReq;
			fanCountRequirement = sponsor.fanReq;
			alignmentRequirement = sponsor.alignReq;
			model = sponsor.model;
            paintKitSponsorLogoIdx = sponsor.logoIdx;
            showcaseNextSeriesPosRequirement = ShowcaseManager.GetPositionRequirement(sponsor.rank);
            showcaseCurrentSeriesHeatRequirement = ShowcaseManager.GetHeatRequirement(sponsor.rank);
            
            discountBrand = sponsor.discountBrand;
            discountBrandLogo = TeamDataLibrary.GetBrandLogo(discountBrand);
            discountBrandName = TeamDataLibrary.GetBrandName(discountBrand);
            partDiscount = sponsor.partDiscount;
        }
    };

    /// <summary>
    /// Pairs a sponsor display with the league in which it was earned.
    /// </summary>
    public class RecentlyEarnedSponsor
    {
        public SponsorDisplay sponsor;
        public LeagueType league;

        public RecentlyEarnedSponsor(SponsorDisplay s, LeagueType l)
        {
            sponsor = s;
            league = l;
        }
    }
}
