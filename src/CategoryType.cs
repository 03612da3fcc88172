/*
 * Lists the categories, and each member's Description attribute holds an English display label.
 * Member order fixes the numeric values: loadBotList turns category number n from its bot files
 * into the member at index n-1, so reordering members changes which categories bots get.
 */
using System.ComponentModel;

public enum CategoryType
{
[Description("Movies & TV series")]
Filmy_i_seriale,
[Description("Games & fun")]
Gry_i_zabawy,
[Description("Comics")]
Komiksy,
[Description("Flora & Fauna")]
Fauna_i_flora,
[Description("People")]
Ludzie,
[Description("Geography")]
Geografia,
[Description("Science")]
Nauki_scisle,
[Description("Inventions")]
Wynalazki,
[Description("Information Technology")]
Informatyka,
[Description("Painting & Sculpture")]
Malarstwo_i_rzezba,
[Description("Culinary art")]
Kulinaria,
[Description("Music")]
Muzyka,
[Description("Popular sports")]
Popularne_sporty,
[Description("Vehicles & Motorsports")]
Pojazdy_i_sporty_motorowe,
[Description("Extreme Sports")]
Sporty_ekstremalne,
[Description("Literature")]
Literatura,
[Description("History")]
Historia,
[Description("Religions & Beliefs")]
Religia_i_wierzenia
}
