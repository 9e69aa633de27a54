-- Run once on the database before the first Fill Data.
CREATE TABLE Players (
    PlayerID int,
    FullName nvarchar(100),
    JerseyNumber nvarchar(10),
    PositionCode nvarchar(10),
    PositionName nvarchar(50),
    PositionType nvarchar(50),
    PositionAbbreviation nvarchar(10),
    TeamID int
);

CREATE TABLE Games (
    GamePk int,
    GameType nvarchar(10),
    Season int,
    GameDate datetime,
    VenueID int
);
