CREATE TABLE Users (UserId TEXT PRIMARY KEY, GroupId TEXT, Category INTEGER, UserUniqueId TEXT,
  IsAdmin INTEGER, IsActive INTEGER, ACLIds TEXT);
CREATE TABLE MFOrderStatusMaster (sErrorCode INTEGER, sErrorDescription TEXT, sType TEXT);
CREATE TABLE TransferInOrders (FormNo TEXT PRIMARY KEY, TransNo TEXT, ClientId TEXT, GroupId TEXT,
  RequestDate TEXT, Scheme TEXT, Folio TEXT, ISIN TEXT, Units NUMERIC, ExistingUnits NUMERIC,
  AMCCode TEXT, Status INTEGER, Remarks TEXT, ModifiedBy TEXT);

INSERT INTO Users VALUES
  ('ADMIN1', 'G1', 1, 'U001', 1, 1, '163'),
  ('ADMIN2', 'G1', 1, 'U002', 1, 1, ''),
  ('CLIENT1', 'G1', 1, 'U101', 0, 1, ''),
  ('CLIENT3', 'G2', 3, 'U103', 0, 1, ''),
  ('INACTIVE2', 'G2', 2, 'U102', 0, 0, '');

INSERT INTO MFOrderStatusMaster VALUES
  (1, 'Received', 'OB'), (2, 'Pending', 'OB'), (3, 'Processed', 'OB'), (4, 'Rejected', 'OB'),
  (5, 'Cancelled', 'OB'), (1, 'Allotted', 'SB');

INSERT INTO TransferInOrders VALUES
  ('TI1001', 'TR1001', 'CLIENT1', 'G1', '2026-11-02', 'Growth Fund', 'F100', 'INE100A01', 100, 40, 'AMC01', 1, '', ''),
  ('TI1002', 'TR1002', 'CLIENT1', 'G1', '2026-11-05', 'Income Fund', 'F101', 'INE101A01', 50, 10, 'AMC02', 2, '', ''),
  ('TI1003', 'TR1003', 'CLIENT1', 'G1', '2026-11-09', 'Liquid Fund', 'F102', 'INE102A01', 75, 0, 'AMC01', 3, '', ''),
  ('TI1004', 'TR1004', 'CLIENT1', 'G1', '2026-11-12', 'Gilt Fund', 'F103', 'INE103A01', 20, 5, 'AMC03', 4, 'Folio mismatch', 'U001'),
  ('TI1005', 'TR1005', 'CLIENT1', 'G1', '2026-11-15', 'Index Fund', 'F104', 'INE104A01', 60, 0, 'AMC02', 5, '', 'U101'),
  ('TI1006', 'TR1006', 'CLIENT1', 'G1', '2026-11-20', 'Growth Fund', 'F100', 'INE100A01', 30, 140, 'AMC01', 2, '', ''),
  ('TI1007', 'TR1007', 'CLIENT1', 'G1', '2026-11-25', 'Value Fund', 'F105', 'INE105A01', 90, 0, 'AMC04', 1, '', ''),
  ('TI2001', 'TR2001', 'CLIENT3', 'G2', '2026-11-10', 'Income Fund', 'F200', 'INE101A01', 45, 0, 'AMC02', 2, '', ''),
  ('TI3001', 'TR3001', 'INACTIVE2', 'G2', '2026-11-18', 'Liquid Fund', 'F300', 'INE102A01', 15, 0, 'AMC01', 2, '', '');
