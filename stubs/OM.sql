-- Stand-in for the trading back office's OM database (SQL Server, not to be had here):
-- its schema and a few sample rows, which the start loads into SQLite as src/draroria/App_Data/OM.db.
CREATE TABLE Users (UserId TEXT PRIMARY KEY, GroupId TEXT, SessionKey TEXT, ExchangesAllowed TEXT, MCXSXFIMInstruments TEXT);
CREATE TABLE Contracts (Token INTEGER PRIMARY KEY, SegmentId TEXT, Symbol TEXT, Instrument TEXT, ExpiryDate TEXT, StrikePrice FLOAT, OptionType TEXT);
CREATE TABLE SpanMargins (Token INTEGER PRIMARY KEY REFERENCES Contracts, InitialMarginLong FLOAT, InitialMarginShort FLOAT,
    TotalMarginLong FLOAT, TotalMarginShort FLOAT, FutureValueLong FLOAT, FutureValueShort FLOAT);

INSERT INTO Users VALUES
    ('TRADER1','GRP1','K7F3A9','NSECM,NSEFO,NSECDS,MCXSXFO','FUTIDX,OPTIDX'),
    ('TRADER2','GRP1','Q2M8Z4','NSECM,BSECM,NSEFO,MCXSXFO','');

INSERT INTO Contracts VALUES
    (1,'NSEFO','NIFTY','FUTIDX','2026-12-31',0,'XX'),
    (2,'NSEFO','NIFTY','FUTIDX','2027-01-28',0,'XX'),
    (3,'NSEFO','NIFTY','OPTIDX','2026-12-31',26000,'CE'),
    (4,'NSEFO','NIFTY','OPTIDX','2026-12-31',26000,'PE'),
    (5,'NSEFO','NIFTY','OPTIDX','2026-12-31',26500,'CE'),
    (6,'NSEFO','NIFTY','OPTIDX','2026-12-31',26500,'PE'),
    (7,'NSEFO','BANKNIFTY','FUTIDX','2026-12-31',0,'XX'),
    (8,'NSEFO','BANKNIFTY','OPTIDX','2026-12-31',59000,'CE'),
    (9,'NSEFO','BANKNIFTY','OPTIDX','2026-12-31',59000,'PE'),
    (10,'NSEFO','RELIANCE','FUTSTK','2026-12-31',0,'XX'),
    (11,'NSEFO','RELIANCE','FUTSTK','2027-01-28',0,'XX'),
    (12,'NSEFO','RELIANCE','OPTSTK','2026-12-31',1500,'CE'),
    (13,'NSEFO','RELIANCE','OPTSTK','2026-12-31',1500,'PE'),
    (14,'NSEFO','TCS','FUTSTK','2026-12-31',0,'XX'),
    (15,'NSECDS','USDINR','FUTCUR','2026-12-29',0,'XX'),
    (16,'NSECDS','USDINR','FUTCUR','2027-01-27',0,'XX'),
    (17,'NSECDS','EURINR','FUTCUR','2026-12-29',0,'XX'),
    (18,'MCXSXFO','SX40','FUTIDX','2026-12-31',0,'XX'),
    (19,'NSECM','RELIANCE','EQ','',0,''),
    (20,'NSECM','INFY','EQ','',0,'');

INSERT INTO SpanMargins SELECT Token, Token * 10250.125, Token * 11500.5, Token * 12750.25, Token * 14000.875, Token * 98765.4321, Token * 87654.321
    FROM Contracts WHERE Instrument <> 'EQ';
