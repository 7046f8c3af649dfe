using System.Collections.Generic;

namespace DORNEMEX.GameState
{
    /// <summary>
    /// Builds a race's field: the local players' cars first, in player order, then AI cars from the
    /// persona list until the field holds cap cars or the list runs out.
    /// </summary>
    public static class CarListUtility
    {
        /// <summary>
        /// The AI field is a random draw from the persona list, in random order.
        /// </summary>
        public static List<CarEntry> MakeSimpleCarList(int cap, CarPassport[] player_passports, IPersonaList persona_list)
        {
            List<IPersona> ai = collect_ai_personas(player_passports, persona_list);

            // Fisher-Yates shuffle, so every AI persona is as likely to make the field.
            for (int i = ai.Count - 1; i > 0; --i)
            {
                int j = UnityEngine.Random.Range(0, i + 1);
                IPersona t = ai[i];
                ai[i] = ai[j];
                ai[j] = t;
            }

            return make_car_list(cap, player_passports, persona_list, ai);
        }

        /// <summary>
        /// The AI field is taken in persona list order, so every start builds the same field.
        /// </summary>
        public static List<CarEntry> MakeProfileCarList(int cap, CarPassport[] player_passports, IPersonaList persona_list)
        {
            List<IPersona> ai = collect_ai_personas(player_passports, persona_list);
            return make_car_list(cap, player_passports, persona_list, ai);
        }

        /// <summary>
        /// Every persona of the list that no player drives as.
        /// </summary>
        private static List<IPersona> collect_ai_personas(CarPassport[] player_passports, IPersonaList persona_list)
        {
            List<IPersona> ai = new List<IPersona>();
            for (int i = 0; i < persona_list.Count; ++i)
            {
                IPersona p = persona_list[i];
                if (!is_player_persona(player_passports, p.id))
                {
                    ai.Add(p);
                }
            }

            return ai;
        }

        private static bool is_player_persona(CarPassport[] player_passports, PersonaId id)
        {
            for (int i = 0; i < player_passports.Length; ++i)
            {
                if (player_passports[i].persona_id == id)
                {
                    return true;
                }
            }

            return false;
        }

        private static List<CarEntry> make_car_list(int cap, CarPassport[] player_passports, IPersonaList persona_list, List<IPersona> ai)
        {
            List<CarEntry> cars = new List<CarEntry>();

            for (int i = 0; i < player_passports.Length && cars.Count < cap; ++i)
            {
                CarPassport passport = player_passports[i];
                cars.Add(new PlayerCarEntry(persona_list.GetById(passport.persona_id), passport, i));
            }

            for (int i = 0; i < ai.Count && cars.Count < cap; ++i)
            {
                IPersona p = ai[i];
                // An AI persona enters under a participant id named after it, in its default car.
                CarPassport passport = new CarPassport(p.id,
                                                       new ParticipantId(p.id.value),
                                                       CarAppearanceManager.GetDefaultCarAppearanceForPersona(p.id));
                cars.Add(new CarEntry(p, passport));
            }

            return cars;
        }
    }
}
